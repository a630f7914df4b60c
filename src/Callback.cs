/// <summary>
/// Called once a job is done.
/// </summary>
public delegate void Callback();
