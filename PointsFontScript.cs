/*
 * Animates a floating points label made of five GUIText objects: this one in white and p2 to p5 in
 * black, all showing label. Update turns elapsed time into fixed ticks. Each tick moves the label,
 * advances the DoPoint timing state machine and applies the current fade in DoFading. DoPoint
 * sequences the delay, fade-in, hold and fade-out by setting Fademode, while DoFading changes the
 * shared transparency Tp and destroys the object when a non-rotating fade-out ends. Nothing
 * advances while the GLScript found in Start is paused.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class PointsFontScript : MonoBehaviour {
	public GLScript GL;
	public float time;
	public string label;
	public bool cycling;
	public GameObject p2;
	public GameObject p3;
	public GameObject p4;
	public GameObject p5;
	public float dimmUpSpeed;
	public float stayTime;
	public float dimmDownSpeed;
	public float waitTime;
	public float moveX;
	public float moveY;
	/// <summary>
	/// Runs from 0 to 0.5. setTp writes Tp*2 as alpha, so 0.5 is fully opaque.
	/// </summary>
	public float Tp;
	public int Fademode;
	/// <summary>
	/// DoPoint stages: 0 idle, 1 waiting for waitTime, 2 delay, 3 fading in, 4 holding, 5 fading
	/// out.
	/// </summary>
	public int fadestate;
	public float Fadespeed;
	public bool FadeIsRotating;
	public int FadeRotationCounter;
	private float FLastTick;
	private float FLastTickS;
	public PointsFontScript() {
		label = "Test";
		dimmUpSpeed = 0.05f;
		stayTime = 0.2f;
		dimmDownSpeed = 0.008f;
		// While this is -1, DoPoint stays in state 1.
		waitTime = -1;
		moveX = -0.0003f;
		moveY = 0.0005f;
		FLastTick = -1f;
	}
	public virtual void  Moving (){
		// Drifts by (moveX, moveY) each tick only once the fade-in has begun, that is, fadestate 3
		// or later.
		if (fadestate > 2) {
			transform.position = new Vector3(transform.position.x + moveX, transform.position.y + moveY, transform.position.z);
		}
	}
	public virtual void setTp ( float value  ){
		Tp = value;
		Color tempColor = guiText.material.color;
		tempColor.a = (value * 2);
		guiText.material.color = tempColor;
		tempColor = p2.guiText.material.color;
		tempColor.a = (value * 2);
		p2.guiText.material.color = tempColor;
		tempColor = p3.guiText.material.color;
		tempColor.a = (value * 2);
		p3.guiText.material.color = tempColor;
		tempColor = p4.guiText.material.color;
		tempColor.a = (value * 2);
		p4.guiText.material.color = tempColor;
		tempColor = p5.guiText.material.color;
		tempColor.a = (value * 2);
		p5.guiText.material.color = tempColor;
	}
	public virtual void setR ( float value  ){
		Color tempColor = guiText.material.color;
		tempColor.r = value;
		guiText.material.color = tempColor;
	}
	public virtual void setG ( float value  ){
		Color tempColor = guiText.material.color;
		tempColor.g = value;
		guiText.material.color = tempColor;
	}
	public virtual void setB ( float value  ){
		Color tempColor = guiText.material.color;
		tempColor.b = value;
		guiText.material.color = tempColor;
	}
	public virtual float getTp (){
		return Tp;
	}
	public virtual float getR (){
		return guiText.material.color.r;
	}
	public virtual float getG (){
		return guiText.material.color.g;
	}
	public virtual float getB (){
		return guiText.material.color.b;
	}
	public virtual void  StartFading (){
		fadestate = 1;
		Debug.Log("Set 1");
	}
	public virtual void  DoPoint (){
		switch (fadestate) {
		case 0: return;
		case 1: {
				if (waitTime != -1) {
					time = Time.time + waitTime;
					fadestate = 2;
				}
				break;
			}
		case 2: {
				if (Time.time >= time) {
					setTp(0);
					Fadespeed = dimmUpSpeed;
					Fademode = defs.FadeIn;
					fadestate = 3;
				}
				break;
			}
		case 3: {
				// The fade-in has finished once DoFading sets NoFading; the hold then starts.
				if (Fademode == defs.NoFading) {
					time = Time.time + stayTime;
					fadestate = 4;
				}
				break;
			}
		case 4: {
				if (Time.time >= time) {
					Fadespeed = dimmDownSpeed;
					Fademode = defs.FadeOut;
					fadestate = 5;
				}
				break;
			}
		case 5: {
				break;
			}
		}
	}
	public virtual void  DoFading (){
		if (Fademode == defs.FadeIn) {
			// With dimmUpSpeed 0.05, Tp reaches the 0.5 clamp after about ten ticks.
			if (getTp() < 0.5f) {
				setTp(getTp() + Fadespeed);
				if (getTp() > 0.5f) setTp(0.5f);
				if (getTp() == 0.5f) {
					// A rotating fade switches straight to FadeOut, and the FadeOut block below
					// runs in this same call; FadeRotationCounter counts each turn.
					if (FadeIsRotating) {
						Fademode = defs.FadeOut;
						FadeRotationCounter = FadeRotationCounter + 1;
					} else Fademode = defs.NoFading;
				}
			}
		}
		if (Fademode == defs.FadeOut) {
			if (getTp() > 0) {
				setTp(getTp() - Fadespeed);
				if (getTp() < 0) setTp(0);
				// With dimmDownSpeed 0.008, 0.5 falls to 0 in about 63 ticks, the last one
				// clamped. A non-rotating fade then switches off, and the block below destroys the
				// object in the same call.
				if (getTp() == 0) {
					if (FadeIsRotating) {
						Fademode = defs.FadeIn;
						FadeRotationCounter = FadeRotationCounter + 1;
					} else Fademode = defs.FadeSwitchOff;
				}
			}
		}
		if (Fademode == defs.FadeSwitchOff) {
			Fademode = defs.NoFading;
			Destroy(this.gameObject);
		}
		// Re-applies the current Tp every tick while idle.
		if (Fademode == defs.NoFading) setTp(getTp());
		// Raises red by Fadespeed up to 1 and copies it to green and blue, so the main text ends
		// white.
		if (Fademode == defs.FadeHigh) {
			if (getR() < 1) {
				setR(getR() + Fadespeed);
				if (getR() > 1) setR(1);
				setG(getR());
				setB(getR());
				if (getR() == 1) Fademode = defs.NoFading;
			}
		}
	}
	public virtual void  SetPos ( Vector3 pos  ){
		// Reads pos as pixels: x is shifted left by 20, and both coordinates are divided by the
		// globals screen size, giving a 0 to 1 screen position; z is kept.
		transform.position = new Vector3((pos.x - 20) / globals.screenwidth, pos.y / globals.screenheight, transform.position.z);
	}
	public virtual void  Start (){
		guiText.material.color = Color.white;
		p2.guiText.material.color = Color.black;
		p3.guiText.material.color = Color.black;
		p4.guiText.material.color = Color.black;
		p5.guiText.material.color = Color.black;
		guiText.text = label;
		p2.guiText.text = label;
		p3.guiText.text = label;
		p4.guiText.text = label;
		p5.guiText.text = label;
		SetPos(transform.position);
		GLScript[] objects = Object.FindObjectsOfType(typeof(GLScript)) as GLScript[];
		for (int i = 0, count = objects.Length; i < count; i++) {
			var glScript = objects[i];
			if (glScript.tag == "Untagged") {
				GL = glScript;
				break;
			}
		}
		Tp = 0;
		// Starts fully transparent, waiting in state 1.
		setTp(0);
		time = 0;
		fadestate = 1;
		Debug.Log("Set 0 " + Time.time + " Waittime: " + waitTime);
	}
	public virtual void  Update (){
		// Time keeps passing while paused, so the first update after resuming is capped at
		// conTICK_FRAME_MAX ticks.
		if (!GL.paused) {
			int FTicks;
			int FSec;
			// On the first update only, the tick clock starts from now.
			if (FLastTick == -1) {
				FLastTick = Time.time * 1000;
				FLastTickS = FLastTick;
			}
			int CTick = (int)(Time.time * 1000);
			FSec = (int)((CTick - FLastTickS) / 1000);
			FLastTickS += (FSec * 1000);
			// Counts whole ticks elapsed. FLastTick then advances by exactly those ticks, so the
			// remainder carries over: if a tick were 20 ms and 50 ms had passed, 2 ticks run and
			// 10 ms carry.
			FTicks = (int)((CTick - FLastTick) / globals.conFRAME_TIME);
			// A larger backlog is cut to the cap, and the clock jumps to now, dropping the rest.
			if (FTicks > globals.conTICK_FRAME_MAX) {
				FTicks = globals.conTICK_FRAME_MAX;
				FLastTick = CTick;
			} else FLastTick += (FTicks * globals.conFRAME_TIME);
			if (FTicks > 0) {
				for (int i = 0; i < FTicks; i++) {
					Moving();
					DoPoint();
					DoFading();
				}
			}
		}
	}
	public virtual void  Main (){
	}
}
