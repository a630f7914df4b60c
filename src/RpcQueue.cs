using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the queued server requests one after another: each gets the WebApiClient once the request
/// before it has been answered.
/// </summary>
public class RpcQueue : MonoBehaviour
{
	public delegate void Request(object sender);

	private readonly Queue<Request> queue_ = new Queue<Request>();

	public void reliable(Request request)
	{
		queue_.Enqueue(request);
		run();
	}

	public void predicable(Request request)
	{
		queue_.Enqueue(request);
		run();
	}

	void Update()
	{
		run();
	}

	private void run()
	{
		WebApiClient client = ServiceLocator<WebApiClient>.Instance;
		while (queue_.Count > 0 && client.IsBusy == false) {
			queue_.Dequeue()(client);
		}
	}
}
