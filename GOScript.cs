/*
 * Drives one scene object that is drawn either through a renderer material (rm3d true) or a
 * GUITexture, and keeps its position, scale, colour, opacity, animation frame, visibility and
 * sound in fields that are then pushed onto whichever component is active. GOclass fills all
 * fields from level data and empties the child slots, so it has to run before the other methods.
 * Move runs the found-fade, found-effect, fade, sound-fade, inventory-jump and scaling steps in
 * that order, then eases position toward targetposition and calls UpdatePos. Animate and NextFrame
 * advance frames through setAni. Children are indexes into parentarray and receive position,
 * visibility, fade mode and opacity from this object.
 */
using UnityEngine;

[System.Serializable]
public class GOScript : MonoBehaviour
{
	/// <summary>
	/// Re-applies the last values stored by setTp, setRGB, setAni, setShader and playmovie, then
	/// re-syncs visibility, volume and position; the -1, empty-string and false defaults mean a
	/// setter never ran, so those steps are skipped.
	/// </summary>
	public virtual void flushVars() {
		if (setTPvalue != -1) setTp(setTPvalue);
		setRGB(red, green, blue);
		if (setAnivalue != -1) setAni(setAnivalue);
		if (setShadervalue != string.Empty) setShader(setShadervalue);
		// setPlayMovieLooped is only set by playmovie(1), so only looped movies restart here.
		if (setPlayMovieLooped) playmovie(1);
		
		PokeVisible();
		// PokeVisible only toggles the drawing component, so a looping "visible" sound has to be
		// stopped separately for a hidden object.
		if (!visible && actsound == "visible") stopsound();
		
		// volume holds the 0..1 object level; setsoundvolume multiplies it by the global setting
		// again.
		setsoundvolume(volume);
		UpdatePos();
	}

	/// <summary>
	/// Back reference set in GOclass, used for camx, Items, MenuItems and soundEvents.
	/// </summary>
	public GLScript GL;
	public int GOsindex;
	/// <summary>
	/// Chooses the renderer-material branch over the GUITexture branch in every getter, setter and
	/// UpdatePos.
	/// </summary>
	public bool rm3d;
	public string leveldir;
	public bool forcedToAppearInList;
	public bool forcedToIgnoreInList;
	/// <summary>
	/// Centre of the object in game pixels with y growing downward; GOclass derives it from the
	/// top-left corner plus half of b and h.
	/// </summary>
	public Vector3 position;
	/// <summary>
	/// Goal that Accelerate pulls position toward; each setPosition variant copies position into it
	/// so the object does not drift back.
	/// </summary>
	public Vector3 targetposition;
	/// <summary>
	/// Added to position for drawing and hit rectangles but never to targetposition; setDragRel
	/// writes it.
	/// </summary>
	public Vector3 offset;
	public float b;
	public float h;
	public float scale;
	public float targetscale;
	/// <summary>
	/// Step that DoScaling moves scale by on each call.
	/// </summary>
	public float scalespeed = .01f;
	/// <summary>
	/// For itemswitch, door and hiddenitem, -1 means none, as tested in isListItem and GOclass.
	/// </summary>
	public int itemswitch;
	public int door;
	public int hiddenitem;
	public int scoreId;
	public float volume = 1;
	/// <summary>
	/// Divisor of the random sound-start threshold in Animate: 20000 / soundrandomvalue, compared
	/// against a draw from tools.rand(0,1000000).
	/// </summary>
	public float soundrandomvalue;
	/// <summary>
	/// Set by playsound: 0 for a one-shot clip, 1 for a looped clip, 2 for a clip that Animate
	/// starts at random.
	/// </summary>
	public int soundmode;
	public AudioClip clip_click;
	public AudioClip clip_show;
	public AudioClip clip_hide;
	public AudioClip clip_visible;
	public AudioClip clip_drop;
	public AudioClip clip_move;
	public AudioClip clip_custom1;
	public AudioClip clip_custom2;
	public AudioClip clip_custom3;
	public bool found;
	public float foundTime;
	/// <summary>
	/// Number of frames; 0 means the object has no frame animation of its own.
	/// </summary>
	public int anicount;
	/// <summary>
	/// Four ints per frame: entries 0 and 1 feed the shift in UpdatePos, entries 2 and 3 are the
	/// frame's crop width and height.
	/// </summary>
	public int[] anidefs;
	/// <summary>
	/// Fractional frame position starting at 1; its integer part selects the frame, so 2.7 shows
	/// frame 2.
	/// </summary>
	public float anicounter = 1;
	public float anispeed = 1;
	/// <summary>
	/// Name of another item whose frames, counts and source size Animate copies when anicount is 0.
	/// </summary>
	public string animationname="";
	public int anisourceb;
	public int anisourceh;
	/// <summary>
	/// Ratio of the bounding box size to the animation source size, e.g. a 200 px box over a 100 px
	/// source gives 2; 1 when no source size is given.
	/// </summary>
	public float aniscalex = 1;
	public float aniscaley = 1;
	/// <summary>
	/// Frame last passed to setAni; -1 makes the first Animate or NextFrame call always set a
	/// frame.
	/// </summary>
	public int actani = -1;
	public float adjustanim;
	/// <summary>
	/// End-of-cycle behaviour in Animate: 0 loops, 1 hides once and reverts to 0, 2 hides and may
	/// reappear at random.
	/// </summary>
	public int animode;
	public float anirandomvalue;
	public Texture2D[] aniFrames;
	public bool isMovie;
	public MovieTexture movTexture;
	/// <summary>
	/// Set by GOclass for animated objects that should start visible; Animate shows them on its
	/// first call.
	/// </summary>
	public bool initAniVisible;
	public bool toMove;	
	public bool visible;
	/// <summary>
	/// Current fade mode, one of the defs constants, stepped by DoFading.
	/// </summary>
	public int Fademode;
	public float Fadespeed;
	
	/// <summary>
	/// When true, DoFading bounces between FadeIn and FadeOut and counts each turn in
	/// FadeRotationCounter.
	/// </summary>
	public bool FadeIsRotating;
	public int FadeRotationCounter;
	public int SoundFademode;
	public float SoundFadespeed;
	public bool notinlist;
	public bool inventory;
	public bool inventoryicon;
	public bool bonusinventory;
	public string usewith;
	public int timesToUse;	
	public int boundingboxx;
	public int boundingboxy;
	public int boundingboxb;
	public int boundingboxh;
	public int centrumboundingboxx;
	public int centrumboundingboxy;
	public int centrumboundingboxb;
	public int centrumboundingboxh;
	public bool bonusitem;
	public bool firstbonusitem;
	public bool fadeonmouseover;
	public string targetpositionof;
	public string centrumof;
	public bool moveable;
	public bool keepopen;
	public string toggle;
	public bool ambient;
	public bool invisible;
	
	/// <summary>
	/// a and v are acceleration and velocity per Move step; DoFoundEffect also uses v as scratch
	/// space.
	/// </summary>
	public Vector3 a;
	public Vector3 v;
	/// <summary>
	/// Divisor of the drift spring in DriftAccelerate; a larger value gives a weaker pull back to
	/// zero.
	/// </summary>
	public float zitterfaktor;
	/// <summary>
	/// Divisor of the distance to the target in Accelerate; 1000000 or more turns the pull off.
	/// </summary>
	public float afaktor;
	public float amax;
	/// <summary>
	/// Each Move step divides velocity by this, so values above 1 damp the motion.
	/// </summary>
	public float Reibung;
	public Vector3 drift;
	public Vector3 driftv;
	public Vector3 drifta;
	/// <summary>
	/// childobjects holds parentarray indexes, with -1 marking an empty slot; every loop scans
	/// childobjectscount entries, so the count must not exceed the array length.
	/// </summary>
	public int childobjectscount = 20;
	public int[] childobjects = new int[20];
	public GameObject[] parentarray;
	
	
	/// <summary>
	/// Presets copied into afaktor and Reibung by setMovemode(1) and setMovemode(2).
	/// </summary>
	public float afaktor1 = 800f;
	public float Reibung1 = 1.02f;
	public float afaktor2 = 50f;
	public float Reibung2 = 1.15f;
	
	/// <summary>
	/// Step counters for DoFoundFading, DoFoundEffect and DojumpToInventory; 0 means idle, and
	/// statecounter times the inventory wait.
	/// </summary>
	public int foundfadestate;
	public int foundeffectstate;
	public int jumpToInventorystate;
	public int statecounter;
	
	/// <summary>
	/// Stored colour that setRGB writes and flushVars re-applies.
	/// </summary>
	public float red = .5f;
	public float green = .5f;
	public float blue = .5f;
	/// <summary>
	/// Drag distance from oldpos, which has to be set before dragging starts.
	/// </summary>
	public Vector2 dragRel;
	public Vector2 dragOrig;
	public bool dragging;
	public Vector3 oldpos;
	public float oldlayer;
	public bool lamp;
	public bool camPosRespective = false;
	public bool wrapAround = false;
	public bool oneShot = false;
	
	/// <summary>
	/// Colour property that holds opacity and the factor that opacity is scaled by; setShader
	/// switches both.
	/// </summary>
	public string shaderColorName = "_Color";
	public float shaderColorFactor = 2;
	
	public string tooltip = "";
	
	/// <summary>
	/// Event name of the last clip started by playsound.
	/// </summary>
	public string actsound = "";
	
	public bool transparencycheck = true;
	
	/// <summary>
	/// Last values given to setTp, setAni, setShader and playmovie, kept for flushVars; -1, "" and
	/// false mean unset.
	/// </summary>
	public float setTPvalue = -1;
	public int setAnivalue = -1;
	public string setShadervalue = "";
	public bool setPlayMovieLooped = false;
	
	/// <summary>
	/// True only for a plain object: no door or switch, not flagged notinlist, inventory icon,
	/// bonus inventory, mouse-over fade, target holder, bonus item or ambient, and not yet found.
	/// forcedToIgnoreInList counts only when includeForcedInfo is true; forcedToAppearInList is not
	/// looked at here.
	/// </summary>
	public virtual bool isListItem(bool includeForcedInfo) {
		return (door == -1
			&& itemswitch == -1
			&& !notinlist
			&& !inventoryicon
			&& !bonusinventory
			&& !fadeonmouseover
			&& targetpositionof == string.Empty
			&& !bonusitem
			&& !ambient
			&& !found
			&& !(forcedToIgnoreInList && includeForcedInfo));
	}//isListItem
	
	
	/// <summary>
	/// New offset is oldpos plus the drag, with z kept from oldpos; oldpos (10,20,3) and drag
	/// (5,-2) give offset (15,18,3).
	/// </summary>
	public virtual void setDragRel(Vector2 value) {
		dragRel = value;
		Vector3 newvalue;
		newvalue.x = oldpos.x + dragRel.x;
		newvalue.y = oldpos.y + dragRel.y;
		newvalue.z = oldpos.z;
		setOffset(newvalue);
	}
	
	/// <summary>
	/// On the rm3d path the stored alpha is value times shaderColorFactor, so 0.5 becomes 1.0 with
	/// the default factor 2 and stays 0.5 with factor 1; the GUI path stores value as it is.
	/// </summary>
	public virtual void setTp(float value) {
		setTPvalue = value;
		if (rm3d) {
			Color actcolor = renderer.material.GetColor(shaderColorName);
			actcolor.a = value * shaderColorFactor;
			renderer.material.SetColor(shaderColorName, actcolor);
		} else {
			guiTexture.color = new Color( guiTexture.color.r, 
							 				guiTexture.color.g,
							 				guiTexture.color.b,
							 				value);
		}//if-else
	}//setTp
	
	public virtual void setShader(string shadername) {
		setShadervalue = shadername;
		// Reads the name back from the material so the check compares the shader that was actually
		// assigned.
		Shader s = Shader.Find(shadername);
		renderer.material.shader = s;
		string name = renderer.material.shader.name;
		
		//Color legacy transparency specialities
		if (name == "Particles/Additive") { 
			shaderColorName = "_TintColor";
			shaderColorFactor = 1;
		}		
		else { 
			shaderColorName = "_Color";
			shaderColorFactor = 2;
		}
	}//setShader
	
	/// <summary>
	/// Inverse of setTp: the rm3d alpha is divided by the same factor, so both paths report opacity
	/// on the same scale, with 0.5 as full.
	/// </summary>
	public virtual float getTp() {
		if (rm3d) return renderer.material.GetColor(shaderColorName).a / shaderColorFactor;
		else return guiTexture.color.a;
	}//getTp
	
	/// <summary>
	/// setR, setG and setB change one channel and keep the other three, alpha included.
	/// </summary>
	public virtual void setR(float value) {
		if (rm3d) {
			Color actcolor = renderer.material.GetColor(shaderColorName);
			actcolor.r = value;
			renderer.material.SetColor(shaderColorName, actcolor);
		} else {
			guiTexture.color = new Color( value, 
							 				guiTexture.color.g,
							 				guiTexture.color.b,
							 				guiTexture.color.a);
		}//if-else
	}//setR
	
	public virtual float getR() {
		if (rm3d) return renderer.material.GetColor(shaderColorName).r;
		else return guiTexture.color.r;
	}//getR
	
	public virtual void setG(float value) {
		if (rm3d) {
			Color actcolor = renderer.material.GetColor(shaderColorName);
			actcolor.g = value;
			renderer.material.SetColor(shaderColorName, actcolor);
		} else {
			guiTexture.color = new Color( guiTexture.color.r, 
							 				value,
							 				guiTexture.color.b,
							 				guiTexture.color.a);
		}//if-else
	}//setG
	
	public virtual float getG() {
		if (rm3d) return renderer.material.GetColor(shaderColorName).g;
		else return guiTexture.color.g;
	}//getG
	
	public virtual void setB(float value) {
		if (rm3d) {
			Color actcolor = renderer.material.GetColor(shaderColorName);
			actcolor.b = value;
			renderer.material.SetColor(shaderColorName, actcolor);
		} else {
			guiTexture.color = new Color( guiTexture.color.r, 
							 				guiTexture.color.g,
							 				value,
							 				guiTexture.color.a);
		}//if-else
	}//setB
	
	public virtual float getB() {
		if (rm3d) return renderer.material.GetColor(shaderColorName).b;
		else return guiTexture.color.b;
	}//getB
	
	/// <summary>
	/// Stores the colour for flushVars; the rm3d branch goes through material.color and keeps its
	/// alpha, while the GUI branch uses the single-channel setters.
	/// </summary>
	public virtual void setRGB(float newr, float newg, float newb) {
		red = newr;
		green = newg;
		blue = newb;
		
		if (rm3d) {
			Color matcolor = renderer.material.color;
			matcolor.r = red;
			matcolor.g = green;
			matcolor.b = blue;
			renderer.material.color = matcolor;
		
		} else {
			setR(red);
			setG(green);
			setB(blue);		
		}//if-else
	}//setRGB
	
	/// <summary>
	/// Turns position, offset, scale and the current frame into the drawn placement: world position
	/// and localScale for rm3d, pixelInset for the GUI path. It then moves every child to this
	/// object's position.
	/// </summary>
	public virtual void UpdatePos() {
		float cropx;
		float cropy;
		float shiftx;
		float shifty;
		
		// Without frames, or before the first frame is set, the full b by h image is drawn
		// unshifted.
		if (anicount==0 || actani < 1) {
			cropx = b;
			cropy = h;
			shiftx = 0;
			shifty = 0;
		} else {
			// Frame actani reads entries (actani-1)*4 to +3; for b=100, a 60 px wide frame, entry
			// 0 = 10, scale and aniscalex 1, shiftx = (60-100)/2 + 10 = -10.
			cropx = anidefs[(actani-1)*4+2];
			cropy = anidefs[(actani-1)*4+3];
			shiftx = ((cropx-b)/2 + anidefs[(actani-1)*4+0])*scale*aniscalex -(1-aniscalex)*(.5f*boundingboxb);
			shifty = ((cropy-h)/2 + anidefs[(actani-1)*4+1])*scale*aniscaley -(1-aniscaley)*(.5f*boundingboxh);
		}//if-else
		
		
		// Converts the crop from source pixels to drawn size.
		cropx *= scale*aniscalex;
		cropy *= scale*aniscaley;
		
		// When scaled, moves the image by the scaled gap between frame and box; scale 0.5, b=100
		// and boundingboxb=60 take 0.5*40/2 = 10 off shiftx.
		if (scale*aniscalex != 1) {
			shiftx -= (1-scale*aniscalex)*(b-boundingboxb)/2;
			shifty -= (1-scale*aniscaley)*(h-boundingboxh)/2;
		}//if
		
		if (rm3d) {
			Vector3 newpos = transform.position;
			// Game pixels to world units: position.x 768 with no offset or shift gives
			// (768-512)/256 = 1; y uses 384 minus the game y, so y 384 maps to 0.
			newpos.x = (position.x + offset.x + shiftx - 512)/256.0f;
			newpos.y = (1152-768- position.y - offset.y - shifty)/256.0f;
			transform.position = newpos;
			Vector3 newscale = transform.localScale;
			newscale.x = cropx/256.0f;
			newscale.y = cropy/256.0f;
			transform.localScale = newscale;
			// Depth is written last as the negated layer plus offset, so a higher layer gets a
			// more negative z.
			newpos = transform.position;
			newpos.z = - position.z - offset.z;
			transform.position = newpos;
		} else {
			// pixelInset is anchored at the lower-left corner, hence half the crop is subtracted
			// and the game y is negated.
			float guix = position.x - cropx/2 + offset.x + shiftx;
			float guiy = -position.y - cropy/2 + offset.y + shifty;
			// Objects flagged camPosRespective scroll with GL.camx.
			if (camPosRespective) guix -= GL.camx;
			Rect inset = guiTexture.pixelInset;
			inset.x = guix;
			inset.y = guiy;
			inset.width = cropx;
			inset.height = cropy;
			guiTexture.pixelInset = inset;
			
			Vector3 guipos = transform.position;
			// On the GUI path depth is the positive layer plus offset.
			guipos.z = position.z + offset.z;
			transform.position = guipos;
			
		}//if-else
				
		// Children get this object's position without its offset; setPosition also resets their
		// target and recurses into their own children.
		for (int i = 0; i < childobjectscount; i++) {
			if (childobjects[i] != -1) ((GOScript)parentarray[childobjects[i]].GetComponent(typeof(GOScript))).setPosition(position);
		}//i
	}//UpdatePos

	/// <summary>
	/// Movies report white and any scaled object reports clear without sampling; otherwise the
	/// texture is sampled at the mouse point relative to the unscaled image, e.g. position.x 200, b
	/// 100 and mouse x 180 give xt = 180-150 = 30.
	/// </summary>
	public virtual Color GetPixel(Vector2 mousePosition) {
		Texture2D tex;
		if (isMovie) return Color.white;
		else if (scale*aniscalex*aniscaley != 1) return Color.clear;
		else {
			if (rm3d) tex = renderer.material.mainTexture as Texture2D;
			else tex = guiTexture.texture as Texture2D;
		
			int xt = (int)(mousePosition.x - (position.x - b/2 + offset.x));
			// Adding the screen height converts the game's downward y into the texture's upward y.
			int yt = (int)(mousePosition.y - (globals.screenheight + (-position.y - h/2 + offset.y)));			
		
			return tex.GetPixel(xt,yt);
		}//isMovie-else
	}//getPixel
	
	/// <summary>
	/// The frame number indexes aniFrames directly, so only 1 to Length-1 can be shown; other
	/// numbers are logged, but the value is still recorded for flushVars.
	/// </summary>
	public virtual void setAni(int n) {
		setAnivalue = n;
		if (n > 0 && n < aniFrames.Length) {
			if (rm3d) renderer.material.SetTexture("_MainTex", aniFrames[n]);
			else guiTexture.texture = aniFrames[n];
		} else Debug.Log("Error in setAni: Name="+name+" frame to set="+n+" length of aniFrames="+aniFrames.Length);
	}//setAni

	/// <summary>
	/// Per call: shows a deferred object, may start a random sound, lazily borrows frames from the
	/// item named animationname, then shows the frame for anicounter and advances it.
	/// </summary>
	public virtual void Animate() {
		GOScript aniref;
	
		if (!visible && initAniVisible) {
			setVisible(true);
			initAniVisible = false;
		}//if
		
		// Only when soundmode is 2 and nothing plays; soundrandomvalue 2 gives a threshold of
		// 10000.
		if (soundmode == 2 && !soundplaying() && System.Convert.ToDouble(tools.rand(0,1000000)) < 20000 / soundrandomvalue) {
			audio.Play();
			Debug.Log("Started Random audio");
		}//if
	
		if (anicount == 0 && animationname != string.Empty) {
			// The index from GetItemindex is used directly, so animationname must name an existing
			// item.
			aniref = (GOScript)GL.Items.GOs[GL.Items.GetItemindex(animationname)].GetComponent(typeof(GOScript));//Find animationItem
			if (aniref) {
				aniFrames = aniref.aniFrames;
				anicount = aniref.anicount;
				// -1 is set by GOclass when no speed was given but an animation name was, and
				// means take the source's speed.
				if (anispeed == -1) anispeed = aniref.anispeed;
				anidefs = aniref.anidefs;
				anisourceb = aniref.anisourceb;
				anisourceh = aniref.anisourceh;
				if (anisourceb > 0 && anisourceh > 0) {
					aniscalex = boundingboxb;
					aniscalex /= anisourceb;
					aniscaley = boundingboxh;
					aniscaley /= anisourceh;
				} else {
					aniscalex = 1;
					aniscaley = 1;
				}//if-else
			} else Debug.Log("Error: Did not find animation item called "+animationname);
		}//if anicount == 0
	
	
		if (anicount > 0) {
			int actanimationint;
			
			actanimationint = (int)anicounter;
			
			if (actanimationint != actani) {
				setAni(actanimationint);
				actani = actanimationint;
				UpdatePos();
			}
			
			// anirandomvalue 1 makes a hidden object reappear at the start of every cycle; with
			// animode 2 it reappears only when the random draw is under the threshold.
			if (anicounter == 1 && anirandomvalue == 1 && !visible) setVisible(true);
			if (anicounter == 1 && animode == 2 && !visible && System.Convert.ToDouble(tools.rand(0,1000000)) < 20000 / anirandomvalue) setVisible(true);
			
			// The counter only moves while visible, so a hidden animation stays on its current
			// frame.
			if (visible) anicounter += anispeed;
			
			// The cycle ends once anicounter reaches anicount+1; with anicount 4 and anispeed 0.5
			// it runs 1, 1.5 … 4.5 and wraps at 5.
			if (!(anicounter < anicount+1)) {
				switch (animode) {
					case 0: anicounter = 1;
						break;
					case 1: anicounter = 1;
						setVisible(false);
						animode = 0;
						break;
					case 2: anicounter = 1;
						setVisible(false);
						break;
				} //switch
			}//anicounter
		}//anicount
		
	}//Animate
	
	/// <summary>
	/// Steps exactly one frame no matter what anispeed or visibility are; with anicount 3 the
	/// counter goes 3, then 4, which wraps to 1.
	/// </summary>
	public virtual void NextFrame() {
	int actanimationint;
		if (anicount > 0) {
			anicounter += 1;
			if (!(anicounter < anicount+1)) anicounter = 1;
			
			actanimationint = (int)anicounter;
			
			if (actanimationint != actani) {
				setAni(actanimationint);
				actani = actanimationint;
				UpdatePos();
			}
		}//anicount
	}//NextFrame
	
	
	/// <summary>
	/// Hit box in the same flipped-y pixel space as pixelInset; boundingboxy counts from the top,
	/// so h-boundingboxy-boundingboxh measures from the bottom, e.g. h 100, y 10, height 30 gives
	/// 60. aniscale is not applied here.
	/// </summary>
	public virtual Rect getBoundingrect() {
		Rect r = new Rect();
		float tempb = b * scale;
		float temph = h * scale;
		r.x = position.x - tempb / 2 + offset.x + boundingboxx * scale;
		r.y = -position.y - temph /2  + offset.y + (h-boundingboxy-boundingboxh)*scale;
		r.width = boundingboxb * scale;
		r.height = boundingboxh *scale;
		return r;
	}//getBoundingrect
	
	public virtual Rect getBoundingrectExpanded() {
		int grow = 80; //margin outside object in which mouse grabbing is still triggered

		Rect r;

		// Each side grows by grow, so width and height each increase by 160.
		r = getBoundingrect();
		r.x = r.x - grow;
		r.y = r.y - grow;
		r.width = r.width + 2*grow;
		r.height = r.height + 2*grow;
		
		return r;
	}//getBoundingrectExpanded
	
	
	/// <summary>
	/// Any value other than 1 or 2 leaves afaktor and Reibung as they are.
	/// </summary>
	public virtual void setMovemode(int value) {
		switch (value) {
			case 1: afaktor = afaktor1;
					Reibung = Reibung1;
					break;
			case 2: afaktor = afaktor2;
					Reibung = Reibung2;
					break;
		}//switch
	}//setMovemode
	
	/// <summary>
	/// Arms DoFoundFading; at 0.02 per step a fade from 0.5 to 0 takes 25 steps.
	/// </summary>
	public virtual void foundfade() {
		foundfadestate = 1;
		Fadespeed = .02f;
		playsound("hide");
	}//foundfade
	
	public virtual void jumpToInventory() {
		jumpToInventorystate = 1;
	}//jumpToInventory
	
	public virtual int getFade() {
		return Fademode;
	}//getFade
	
	/// <summary>
	/// Ignores a repeat of the current mode and a FadeOut while already switching off. NoFading
	/// restores full opacity at once; every other mode sets the children to NoFading so that
	/// DoFading can copy this object's opacity onto them.
	/// </summary>
	public virtual void setFade(int value) {
		if ((Fademode == value) || ((Fademode == defs.FadeSwitchOff) && (value == defs.FadeOut))) return;
	
		if (value == defs.NoFading) {
			Fademode = value;
			setTp(0.5f);
			FadeRotationCounter = 0;
		} else {
			for (int counter = 0; counter < childobjectscount; counter += 1) {
				if (childobjects[counter] != -1) ((GOScript)parentarray[childobjects[counter]].GetComponent(typeof(GOScript))).setFade(defs.NoFading);
			}//childobjects[counter]
		}//if-else
		
		// A rotation starts by fading in when the object is transparent or hidden, otherwise by
		// fading out.
		if (value == defs.FadeRotation) {
			if ((getTp() == 0) || !visible) value = defs.FadeIn;
				else value = defs.FadeOut;
			FadeIsRotating = true;
			FadeRotationCounter = 0;
		} else FadeIsRotating = false;
		
		if (value == defs.FadeIn) {
			playsound("FADEIN "+name);
			Fademode = value;
			// setVisible resets opacity to 0.5, so setTp(0) must follow it for the fade to start
			// from transparent.
			if (!visible) {
				setVisible(true);
				setTp(0);
			}//if
		}//FadeIn
								
		if (value == defs.FadeOut) {
			Fademode = value;
			playsound("hide");
		}//FadeOut
	}//setFade
	
	public virtual int getSoundFade() {
		return SoundFademode;
	}//getSoundFade
	
	/// <summary>
	/// FadeIn drops to silence and DoSoundFading ramps it back up; FadeOut only sets the mode and
	/// lets DoSoundFading ramp down.
	/// </summary>
	public virtual void setSoundFade(int value) {
		Debug.Log("setSoundFade "+name+" "+volume+" / "+value);
		if (SoundFademode == value) return;
		
		if (value == defs.NoFading) setsoundvolume(1);
							
		if (value == defs.FadeIn) {
			SoundFademode = value;
			setsoundvolume(0);
		}//FadeIn
								
		if (value == defs.FadeOut) SoundFademode = value;
	}//setSoundFade
	
	/// <summary>
	/// An index already present is skipped; otherwise it goes into the first free slot.
	/// </summary>
	public virtual void AddChild(int childobject) {
		int counter;
		int vergleich = -1;	
		int freesp = -1;	
		for (counter = 0; counter < childobjectscount; counter += 1) if (childobjects[counter] == childobject) vergleich = counter;
		if (vergleich == -1) {
			for (counter = 0; counter < childobjectscount; counter += 1) if ((freesp == -1) && (childobjects[counter] == -1)) freesp = counter;
			childobjects[freesp] = childobject;
		}//vergleich
	}//AddChild
	
	/// <summary>
	/// Empties the last slot holding the index; AddChild keeps indexes unique, so at most one slot
	/// matches.
	/// </summary>
	public virtual void ReleaseChild(int childobject) {
		int counter;
		int vergleich = -1;
		
		for (counter = 0; counter < childobjectscount; counter += 1) if (childobjects[counter] == childobject) vergleich = counter;
		
		if (vergleich > -1) childobjects[vergleich] = -1;
	}//ReleaseChild
	
	/// <summary>
	/// Only the component for the current path is toggled.
	/// </summary>
	public virtual void PokeVisible() {
		if (rm3d) renderer.enabled = visible;
		else guiTexture.enabled = visible;
	}//pokeVisible
	
	public virtual void setVisible(bool value) {
		setVisibleAudible(value, true);
	}//setVisible
	
	/// <summary>
	/// Returns early when nothing changes, so sounds are not replayed and the child recursion stops
	/// at children already in that state. playsound stops the running clip, so a set "visible" clip
	/// cuts off "show".
	/// </summary>
	public virtual void setVisibleAudible(bool value, bool soundfx) {
		if (value == visible) return;
		visible = value;
		PokeVisible();

		if (soundfx) {
			if (visible) {
				playsound("show");
				playsound("visible");
			} else {
				if (soundplaying() && actsound == "visible") stopsound();
				// In FadeSwitchOff the hide sound already played when FadeOut began, so it is not
				// played again.
				if (Fademode != defs.FadeSwitchOff) playsound("hide");
			}//if-else
		}//soundfx 
		
		// Both showing and hiding reset opacity to full.
		setTp(0.5f);

		// Hiding cancels the found effect, any fade and the found fade.
		if (!visible) {
			foundeffectstate = 0;
			Fademode = defs.NoFading;
			foundfadestate = 0;
		}//if
		
		for (int counter = 0; counter < childobjectscount; counter += 1) {
			if (childobjects[counter] != -1) ((GOScript)parentarray[childobjects[counter]].GetComponent(typeof(GOScript))).setVisibleAudible(value,soundfx);
		}//childobjects[counter]
	}//setVisibleAudible
	
	public virtual Vector2 getSolidSize() {
		Vector2 temp = new Vector2();
		temp.x = centrumboundingboxb;
		temp.y = centrumboundingboxh;
		return temp;
	}//getSolidSize
	
	/// <summary>
	/// Centre of the centrum box in game pixels; position.x 200, b 100, box x 10 and width 40 give
	/// 200+10-50+20 = 180. The width is halved with integer division here, so a width of 41 adds
	/// 20, where getSolidPos2 adds 20.5.
	/// </summary>
	public virtual Vector3 getSolidPos3() {
		Vector3 temp = position;
		temp.x += centrumboundingboxx-b/2 + centrumboundingboxb/2;
		temp.y += centrumboundingboxy-h/2 + centrumboundingboxh/2;
		return temp;
	}//getSolidPos3
	
	public virtual Vector2 getSolidPos2() {
		Vector2 temp = new Vector2();
		temp.x = position.x + centrumboundingboxx-b/2f + centrumboundingboxb/2f;
		temp.y = position.y + centrumboundingboxy-h/2f + centrumboundingboxh/2f;
		return temp;
	}//getSolidPos2

	/// <summary>
	/// The setPosition variants move the target with the object so Accelerate does not pull it
	/// back, then redraw.
	/// </summary>
	public virtual void setPosition(Vector3 value) {
		position = value;
		targetposition = position;
		UpdatePos();
	}//setPosition
	
	public virtual void setPositionX(float value) {
		position.x = value;
		targetposition = position;
		UpdatePos();
	}//setPositionX
	
	public virtual void setPositionY(float value) {
		position.y = value;
		targetposition = position;
		UpdatePos();
	}//setPositionY
	
	public virtual void setPositionZ(float value) {
		position.z = value;
		targetposition = position;
		UpdatePos();
	}//setPositionZ
	
	/// <summary>
	/// offset is not part of targetposition, so it does not change where motion is heading.
	/// </summary>
	public virtual void setOffset(Vector3 newoffset) {
		offset = newoffset;
		UpdatePos();
	}//setOffset
	
	/// <summary>
	/// Also resets targetscale so that DoScaling does not animate back.
	/// </summary>
	public virtual void setScale(float value) {
		scale = value;
		targetscale = scale;
		UpdatePos();
	}//setScale

	/// <summary>
	/// Spring toward zero drift: with zitterfaktor 10000 a drift of 50 gives an acceleration of
	/// -0.005.
	/// </summary>
	public virtual void DriftAccelerate() {
		drifta.x = -drift.x/zitterfaktor;
		drifta.y = -drift.y/zitterfaktor;
		drifta.z = -drift.z/zitterfaktor;
	}//void DriftAccelerate


	/// <summary>
	/// Acceleration is proportional to the distance left and clamped to ±amax: target 800, position
	/// 0 and afaktor 800 give a.x = 1.
	/// </summary>
	public virtual void Accelerate() {
		a.z = 0;
		a.x = 0;
		a.y = 0;
		
		if (afaktor < 1000000) {
			a.z = (targetposition.z -  position.z)/afaktor;
	
			if (a.z > amax) a.z = amax;
			if (a.z < -amax) a.z = -amax;
			
			a.x = (targetposition.x -  position.x)/afaktor;

			if (a.x > amax) a.x = amax;
			if (a.x < -amax) a.x = -amax;
			
			a.y = (targetposition.y -  position.y)/afaktor;

			if (a.y > amax) a.y = amax;
			if (a.y < -amax) a.y = -amax;
		}//if
		
		
		DriftAccelerate();
	}//Accelerate
	
	/// <summary>
	/// Steps opacity by Fadespeed toward 0.5 or 0, clamping at the end so the equality tests can
	/// match; from 0 at 0.02 a fade-in takes 25 steps.
	/// </summary>
	public virtual void DoFading() {
		if (Fademode == defs.FadeIn) {
			if (getTp() < 0.5f) {
				setTp(getTp()+Fadespeed);
				if (getTp() > 0.5f) setTp(0.5f);
				if (getTp() == 0.5f) {
					if (FadeIsRotating) {
						Fademode = defs.FadeOut;
						FadeRotationCounter = FadeRotationCounter + 1;
					} else Fademode = defs.NoFading;
				}//==0.5
			}//<0.5
		}//FadeIn
		if (Fademode == defs.FadeOut) {
			if (getTp() > 0) {
				setTp(getTp()-Fadespeed);
				if (getTp() < 0) setTp(0);
				if (getTp() == 0) {
					if (FadeIsRotating) {
						Fademode = defs.FadeIn;
						FadeRotationCounter = FadeRotationCounter + 1;
					} else Fademode = defs.FadeSwitchOff;
				}//if getTp
			}//if getTp
		}//FadeOut
		
		// Hides only when no clip plays or the clip loops, so a one-shot hide sound finishes
		// first.
		if (Fademode == defs.FadeSwitchOff) {
			if (!soundplaying() || soundlooped()) {
				setVisible(false);
				Fademode = defs.NoFading;
			}//if
		}//FadeSwitchOff
		
		// Raises red toward 1 and copies it into green and blue, brightening the object to white.
		if (Fademode == defs.FadeHigh) {
			if (getR() < 1) {
				setR(getR()+Fadespeed);
				if (getR() > 1) setR(1);
				setG(getR());
				setB(getR());
				if (getR() == 1) Fademode = defs.NoFading;
			}//getR()
		}//FadeHigh
		
		// While any fade is active, children take this object's opacity each step.
		if (Fademode != defs.NoFading) {
			for (int counter = 0; counter < childobjectscount; counter += 1) {
				if (childobjects[counter] != -1) {
					((GOScript)parentarray[childobjects[counter]].GetComponent(typeof(GOScript))).setTp(getTp());			
				}//childobjects[i]				
			}//counter
		}//Fademode
	}//DoFading
	
	/// <summary>
	/// Ramps volume by SoundFadespeed; setsoundvolume clamps to 0..1, so the exact 1 and 0 tests
	/// can match. On reaching 0 the branch below runs in the same call, stopping the sound and
	/// restoring volume 1.
	/// </summary>
	public virtual void DoSoundFading() {
		if (SoundFademode == defs.FadeIn) {
			if (volume < 1) {
				setsoundvolume(volume+SoundFadespeed);
				if (volume == 1) SoundFademode = defs.NoFading;
			}//volume
		}//FadeIn
		if (SoundFademode == defs.FadeOut) {
			if (volume > 0) {
				Debug.Log("Fading Out "+name+" "+volume+" / "+SoundFademode);
				setsoundvolume(volume-SoundFadespeed);
				if (volume == 0) SoundFademode = defs.FadeSwitchOff;
			}//desirevolume
		}//FadeOut
		
		if (SoundFademode == defs.FadeSwitchOff) {
			if (soundplaying()) stopsound();
			SoundFademode = defs.NoFading;
			setsoundvolume(1);
		}//FadeSwitchOff
	}//soundfading

	/// <summary>
	/// Step 1 starts the brighten; step 2 waits for it to reach NoFading, then fades out, which
	/// ends in FadeSwitchOff and hides the object.
	/// </summary>
	public virtual void DoFoundFading() {
		switch (foundfadestate) {
			case 1:		Fademode = defs.FadeHigh;
						foundfadestate = 2;
						FadeIsRotating = false;
						break;
			case 2:		if (Fademode == defs.NoFading) {
							Fademode = defs.FadeOut;
							foundfadestate = 0;
						}//defs.NoFading
						break;
		}//switch
	}//DoFoundFading
	
	public virtual void DojumpToInventory() {
		// The entry state is kept, so the exit check below uses it even after the switch has
		// advanced the state.
		int state = jumpToInventorystate;
		switch (state) {
			case 1:	setFade(defs.FadeIn);
					jumpToInventorystate = 2;
					FadeIsRotating = false;
					break;
					
			// Waits for the fade-in to finish, then holds for 50 calls.
			case 2:	if (Fademode == defs.NoFading)	{
						statecounter = 50;
						jumpToInventorystate = 3;
					}//defs.NoFading
					break;
					
			case 3: 	statecounter--;
						if (statecounter == 0) {
							toMove = true;
							Vector3 newtarget;
							// Launch: head for x 80 well below the bottom edge with a kick of
							// (-6,-10), which is leftward and upward in downward-y space, use
							// movemode 1 and shrink to 0.2.
							newtarget.x = 80;
							newtarget.y = globals.screenheight + 1000;
							newtarget.z = position.z;
							targetposition = newtarget;
							v.x = -6;
							v.y = -10;
							setMovemode(1);
							targetscale = .2f;
							jumpToInventorystate = 4;
						}//statecounter
						break;

		}//switch
		
		if (state == 3 || state == 4) {
			// Once the top edge passes screenheight the object hides and is handed to the
			// inventory by name.
			if (position.y - (h/2) > globals.screenheight) {
				setVisible(false);
				GL.MenuItems.AddToInventory(name);
				jumpToInventorystate = 0;
			}//position.y						
		}//state
	}//DojumpToInventory
	
	public virtual void DoFoundEffect() {
		switch (foundeffectstate) {
			// v is used here only to build the new position, which overwrites the stored velocity.
			case 1:		v = position;
						v.z = 1;
						v.y = v.y - 2;
						setPosition(v);
						anicounter = 1;
						// animode 1 plays the animation once and then hides the object; after 30
						// frame steps it fades out.
						animode = 1;		//one play
						Fademode = defs.NoFading;
						setVisible(true);
						setTp(0.5f);
						foundeffectstate = 2;
						break;
			case 2: if (anicounter > 30) {
							Fademode = defs.FadeOut;
							foundeffectstate = 0;
						}//anicounter
						break;
		}//switch foundeffectstate
	}//DoFoundEffect
	
	/// <summary>
	/// Moves scale toward targetscale without overshooting; from 1 to 0.2 at 0.01 takes 80 calls.
	/// </summary>
	public virtual void DoScaling() {
		if (scale > targetscale) {
			scale -= scalespeed;
			if (scale < targetscale) scale = targetscale;
		}//scale<targetscale
		
		if (scale < targetscale) {
			scale += scalespeed;
			if (scale > targetscale) scale = targetscale;
		}//scale<targetscale	
	}//DoScaling
	
	public virtual void Move() {
		DoFoundFading();
		DoFoundEffect();
		DoFading();
		DoSoundFading();
		DojumpToInventory();
		DoScaling();
		
		// Each axis runs v = (v + a) / Reibung, then position += v + drift; from rest with a = 1
		// and Reibung 1.02, v is about 0.98.
		if (toMove) {

			Accelerate();

			driftv.x = driftv.x + drifta.x;
			drift.x = drift.x + driftv.x;

			driftv.y = driftv.y + drifta.y;
			drift.y = drift.y + driftv.y;

			driftv.z = driftv.z + drifta.z;
			drift.z = drift.z + driftv.z;
		
			v.x = v.x +a.x;
			
			v.x /= Reibung;
				
			position.x = position.x + v.x + drift.x;
			
			// Leaving past the level width jumps back by levelWidth plus the box width; leaving
			// the left edge jumps forward by the same amount.
			if (wrapAround) {
				Rect rect = getBoundingrect();
				if (rect.x > GL.Items.levelWidth) position.x = position.x - GL.Items.levelWidth - rect.width;
				if (rect.x + rect.width < 0) position.x = position.x + GL.Items.levelWidth + rect.width;
			}//if
			
			v.y = v.y +a.y;
				
			v.y /= Reibung;	

			position.y = position.y + v.y + drift.y;
			
			// For x and y only, an overshoot snaps to the target and zeroes velocity, so the
			// object stops instead of swinging back.
			if (oneShot) {
				if ( ( (v.y < 0) && (position.y < targetposition.y) ) ||
					 ( (v.y > 0) && (position.y > targetposition.y)) )  {
					position.y = targetposition.y;
					v.y = 0;
				}//if
				if ( ( (v.x < 0) && (position.x < targetposition.x) ) ||
					 ( (v.x > 0) && (position.x > targetposition.x)) )  {
					position.x = targetposition.x;
					v.x = 0;
				}//if
			}//if			
			
			v.z = v.z + a.z;

			v.z /= Reibung;

			position.z = position.z + v.z + drift.z;
			
			// Scale changes from DoScaling reach the screen through this call or another UpdatePos
			// caller.
			UpdatePos();
		}//toMove
	}//Move
	
	/// <summary>
	/// Clamps to 0..1, stores the object level, and plays at that level times the global setting:
	/// 0.5 with a setting of 0.8 plays at 0.4.
	/// </summary>
	public virtual void setsoundvolume(float value) {
		if (value < 0) value = 0;
		if (value > 1) value = 1;
		volume = value;
		
		audio.volume = value * Settings.GetInstance().SoundVolume;
	}//setsoundvolume
	
	/// <summary>
	/// Both sound checks report false when no clip is assigned.
	/// </summary>
	public virtual bool soundplaying() {	
		if (audio.clip && audio.isPlaying) return true;		
		else return false;
	}//soundplaying
	
	public virtual bool soundlooped() {
		if (audio.clip && audio.loop) return true;
		else return false;
	}//soundlooped
	
	public virtual void stopsound() {
			audio.Stop();
	}//stopsound
	
	/// <summary>
	/// Plays nothing when GL exists with sound events off, for unknown event names, or for an unset
	/// clip. mode -1 keeps the event default (only "visible" loops), 1 forces a loop, any other
	/// value disables it, and 2 leaves the clip for Animate to start at random. Volume is reset to
	/// 1.
	/// </summary>
	public virtual void playsound(string eventname, int mode) {
		if (GL) if (!GL.soundEvents) return;
		bool islooped = false;
		AudioClip _clip = null;

		switch (eventname) {
			case "click":	_clip = clip_click;
							break;
			case "show":	_clip = clip_show;
							break;
			case "hide":	_clip = clip_hide;
							break;
			case "visible":	_clip = clip_visible;
							islooped = true;
							break;
			case "drop":	_clip = clip_drop;
							break;
			case "move":	_clip = clip_move;
							break;
			case "custom1":	_clip = clip_custom1;
							break;
			case "custom2":	_clip = clip_custom2;
							break;
			case "custom3":	_clip = clip_custom3;
							break;
		}//switch eventname
		
		if (_clip) {
			if (soundplaying()) 
				audio.Stop();
			audio.clip = _clip;
			
			if (mode != 1 && mode != -1) islooped = false;
			if (mode == 1) islooped = true;
			audio.loop = islooped;
			if (islooped) soundmode = 1;
				else soundmode = 0;
			setsoundvolume(1);
			
			if (mode == 2) soundmode = mode;
				else audio.Play();
			
			actsound = eventname;
		}//if _clip
	}//playsound
	
	public virtual void playsound(string eventname) {
		playsound(eventname,-1);
	}//playsound

	/// <summary>
	/// Stores the random divisor before the clip is set, for Animate's draw.
	/// </summary>
	public virtual void playsound(string eventname, int mode, float randomvalue) {
		soundrandomvalue = randomvalue;
		playsound(eventname,mode);
	}//playsound with random argument
	
	/// <summary>
	/// Does nothing for non-movies; a looped start is remembered for flushVars.
	/// </summary>
	public virtual void playmovie(int looped) {
		if (!isMovie) return;
		movTexture.loop = (looped==1);
		if (looped==1) setPlayMovieLooped=true;
		movTexture.Play();
	}//playmovie
	
	/// <summary>
	/// Restarts the looping "visible" sound and sets point filtering on the rm3d texture.
	/// </summary>
	public virtual void OnEnable(){
		if (visible) playsound("visible");
		
		if (rm3d) renderer.material.mainTexture.filterMode = FilterMode.Point;
	}//OnEnable
	
	/// <summary>
	/// Builds the object from level data. Until this runs, childobjects holds zeros, which the
	/// child loops would read as index 0, and GL and parentarray are unset.
	/// </summary>
	public virtual void GOclass(	int GOsindex, 
									GLScript GLScriptpointer,
									GameObject[] pa,
									bool rm3d, 
									string Leveldir, 
									string goname, 
									int layer, 
									float x, 
									float y, 
									float b, 
									float h, 
									int door, 
									int hiddenitem, 
									int itemswitch, 
									int anicount, 
									string anidefs, 
									int inventory, 
									string timestouse, 
									int notinlist, 
									int bonusinventory,  
									int Boundingboxx, 
									int Boundingboxy, 
									int Boundingboxb, 
									int Boundingboxh, 
									int Anisourceb,
									int Anisourceh,
									int inventoryicon, 
									string usewith, 
									int bonusitem, 
									int fadeonmouseover,
									int moveable,
									string targetpositionof,
									string li,
									int keepopen,
									string toggle, 
									int ambient, 
									int invisible, 
									string anispeed, 
									string animationname, 
									string centrumof) {	
		float dims;
		// isai is always true, so each comparison with it simply tests for true.
		bool isai = true;

		this.GOsindex = GOsindex;
		GL = GLScriptpointer;
		parentarray = pa;
		this.rm3d = rm3d;
		name = goname;
		
		leveldir = Leveldir;
		if (inventoryicon == 0) this.inventoryicon = false;
			else this.inventoryicon = true;
			
			if (this.inventoryicon == isai && !rm3d) { //trick for correct border rendering of false icons
				y = y + 1000;
				transparencycheck = false;
			}//if
			
		// Level data gives the top-left corner; x 100 and b 50 put the centre at 125.
		position.x = x + b / 2;
		position.y = y + h / 2;
		position.z = layer;
		this.b = b;
		this.h = h;
		this.itemswitch = itemswitch;
		this.door = door;
		this.hiddenitem = hiddenitem;

		if (rm3d) {
			// Same mapping as UpdatePos without offset or shift: (768+384-y)/256 - 3 equals
			// (384-y)/256, so y 384 maps to 0.
			transform.position = new Vector3((position.x - 512)/256.0f,(768+384- position.y)/256.0f - 768/256.0f,-position.z);
			Debug.Log(name);
			
			Vector3 newscale = transform.localScale;
			dims = this.b / 256f;
			newscale.x = dims;
			dims = this.h / 256f;
			newscale.y = dims;
			transform.localScale = newscale;
			// Each path disables the other component so that only one draws.
			guiTexture.enabled = false;
		} else {
			// With zero scale and no rotation the GUITexture takes its size and place from
			// pixelInset alone.
			transform.position = new Vector3(0,1,position.z); 
			Rect inset = guiTexture.pixelInset;
			inset.x = position.x - this.b / 2;
			inset.y = -position.y - this.h / 2;	
			guiTexture.pixelInset = inset;
			Quaternion rot = transform.rotation;
			rot.x = 0;
			rot.y = 0;
			rot.z = 0;
			transform.rotation = rot;
			Vector3 guiscale = transform.localScale;
			guiscale.x = 0;
			guiscale.y = 0;
			guiscale.z = 1;
			transform.localScale = guiscale;
			inset = guiTexture.pixelInset;
			inset.width = this.b;
			inset.height = this.h;	
			guiTexture.pixelInset = inset;
			Color guicolor = guiTexture.color;
			guicolor.r = red;
			guicolor.g = green;
			guicolor.b = blue;
			guiTexture.color = guicolor;
			renderer.enabled = false;
		}//if-else
		
		boundingboxx = Boundingboxx;
		boundingboxy = Boundingboxy;
		boundingboxb = Boundingboxb;
		boundingboxh = Boundingboxh;	
		
		scale = 1;
		targetscale = 1;
		found = false;
		this.animationname = animationname;
		this.anicount = anicount;
		if (anidefs != "") this.anidefs = Utils.ConvertToIntArray(anidefs);
		// One frame without definitions marks a movie; anicount is then zeroed so frame animation
		// is skipped.
		if (anicount == 1 && anidefs == "") {
			this.anicount = 0;
			isMovie = true;
			Debug.Log("isMovie Set to true");
		}
		// Speed text is divided by 50, so "25" advances 0.5 frames per Animate call; empty text
		// with an animation name means inherit.
		if (anispeed != "") this.anispeed = float.Parse(anispeed)/50.0f;
			else if (this.animationname != "") this.anispeed = -1;
		anicounter = 1;
		anisourceb = Anisourceb;
		anisourceh = Anisourceh;
		
		if (anisourceb > 0 && anisourceh > 0) {
			aniscalex = boundingboxb;
			aniscalex /= anisourceb;
			aniscaley = boundingboxh;
			aniscaley /= anisourceh;
		} else {
			aniscalex = 1;
			aniscaley = 1;
		}
		
		
		if (inventory == 0) this.inventory = false;
			else this.inventory = true;
		// An empty use count becomes -1.
		if (timestouse != "") timesToUse = int.Parse(timestouse);
			else timesToUse = -1;
		if (notinlist == 0) this.notinlist = false;
			else this.notinlist = true;
		if (bonusinventory == 0) this.bonusinventory = false;
			else this.bonusinventory = true;
		this.usewith = usewith;
		if (bonusitem == 0) this.bonusitem = false;
		else {
			this.bonusitem = true;
			// A bonus item whose name does not end in a digit is flagged as the first one.
			if (!tools.isNumber(name.Substring(name.Length-1,1))) firstbonusitem = true;
		}//if-else
		if (fadeonmouseover == 0) this.fadeonmouseover = false;
			else this.fadeonmouseover = true;
		if (moveable == 0) this.moveable = false;
			else this.moveable = true;
		if (keepopen == 0) this.keepopen = false;
			else this.keepopen = true;
			
		this.targetpositionof = targetpositionof;
		this.centrumof = centrumof;
		
		this.toggle = toggle;

		if (ambient == 0) this.ambient = false;
			else this.ambient = true;
			
		if (invisible == 0) this.invisible = false;
			else this.invisible = true;
	
		// Objects that hold a centrum are kept out of the list.
		if (this.centrumof != string.Empty) this.notinlist = true;
	
		// Doors, invisible objects, inventory icons, hidden items and objects holding a target or
		// centrum start hidden.
		if (this.door != -1 || this.invisible || this.inventoryicon == isai || this.hiddenitem != -1 || this.targetpositionof != string.Empty || this.centrumof != string.Empty) {
			visible = false;
		} else {
			visible = true;
		}//if
		
		// Animated objects that would start visible are hidden and shown by Animate on its first
		// call.
		if (visible == isai && this.anicount > 1) {
			visible = false;
			initAniVisible = true;
		}//if animated and visible at start show on next iteration

		if (rm3d) renderer.enabled = visible;
		else guiTexture.enabled = visible;

		targetposition = position;
		a.x = 0;
		v.x = 0;
		a.y = 0;
		v.y = 0;
		a.z = 0;
		v.z = 0;
		// Motion defaults match movemode 1; amax 50000 barely limits acceleration.
		zitterfaktor = 10000;
		afaktor = 800;
		Reibung = 1.02f;
		amax = 50000;
		
		drift.x = 0;
		drift.y = 0;
		drift.z = 0;
		driftv.x = 0;
		driftv.y = 0;
		driftv.z = 0;
		drifta.x = 0;
		drifta.y = 0;
		drifta.z = 0;
		toMove = false;
		offset.x = 0;
		offset.y = 0;
		offset.z = 0;
		Fademode = defs.NoFading;
		Fadespeed = .02f;
		
		// Empties every child slot; the child loops skip -1.
		for (int counter = 0; counter < childobjectscount; counter += 1) {
			childobjects[counter] = -1;
		} //counter
	}//GOclass
}//GOScript
