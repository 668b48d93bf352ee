/*
 * Sizes a sliced sprite gauge's width from a parameter, keeping its height and clamping the width
 * between a fixed minimum and the serialized maximum length.
 */
using UnityEngine;

public class ParamGauge : MonoBehaviour {
	[SerializeField][Header("ゲージの最大の長さ")]private float gaugeMaxLength;
	// ゲージ
	[SerializeField][Header("ゲージ")]private tk2dSlicedSprite gauge;

	const float MIN_GAUGE_SIZE = 10.0f;

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="_param">Parameter.</param>
	public void SetData( float _param ) {
		// For example, a parameter of 0.5 with a maximum length of 200 gives a width of 100.
		gauge.dimensions = new Vector2( _param * gaugeMaxLength , gauge.dimensions.y );
		if( gauge.dimensions.x < MIN_GAUGE_SIZE ) {
			gauge.dimensions = new Vector2( MIN_GAUGE_SIZE , gauge.dimensions.y );
		}
		// Runs after the minimum check, so a maximum length below 10 still wins.
		if( gauge.dimensions.x > gaugeMaxLength ) {
			gauge.dimensions = new Vector2( gaugeMaxLength , gauge.dimensions.y );
		}
	}
}
