/*
 * Pulses the scale from its size at enable time to scaling times that size over durationTime
 * seconds, back over the same time, then repeats; a durationTime of 0 stops it.
 */
using UnityEngine;

public class ScalingSprite : MonoBehaviour {
	public float scaling;
	public float durationTime;

	Vector2 defaultsize;
	float durationCounter;
	
	void OnEnable () {
		defaultsize = transform.localScale;
		durationCounter = 0.0f;
	}
	void Update () {
		if(durationTime == 0.0f)
			return;

		this.durationCounter += Time.deltaTime;
		if ( this.durationCounter <= this.durationTime)
		{ //強調
			float process = ( this.durationCounter / this.durationTime );
			// Example: scaling 1.2 and durationTime 0.5, at 0.25 s process is 0.5 and the factor
			// is 1.1.
			this.transform.localScale = defaultsize * ( (1 - process) + (scaling * process ) );
		}
		else
		{ //減退
			float process = ( (this.durationCounter - this.durationTime) / this.durationTime );
			this.transform.localScale = defaultsize * ( (scaling * (1 - process)) + process );
			
			if ( this.durationCounter >= (this.durationTime*2.0f) ){
				this.durationCounter = 0.0f;
			}
		}
	}
}
