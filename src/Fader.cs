using UnityEngine;

/// <summary>
/// The full-screen cover that fades scenes in and out.
/// </summary>
[RequireComponent(typeof(PackedSprite))]
public class Fader : MonoBehaviour
{
	private float from_;
	private float to_;
	private float time_;
	private float elapsed_;

	// Fades the cover from its alpha now to alpha over time seconds: 0 fades the scene in.
	public void play(float alpha, float time)
	{
		from_ = GetComponent<PackedSprite>().Color.a;
		to_ = alpha;
		time_ = time;
		elapsed_ = 0f;
	}

	void Update()
	{
		if (elapsed_ >= time_) {
			return;
		}
		elapsed_ += Time.deltaTime;
		PackedSprite cover = GetComponent<PackedSprite>();
		Color color = cover.Color;
		color.a = from_ + (to_ - from_) * Mathf.Clamp01(elapsed_ / time_);
		cover.Color = color;
	}
}
