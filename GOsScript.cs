/*
 * Runs one set of scene objects for a hidden-object round. Each entry of GOs carries a GOScript,
 * and nearly every method reaches it by index or by name through GetItemindex and GetScript.
 * InitItemsToFindArray picks and lays out the list of items to find, and HitTest and Click turn
 * mouse clicks into door, switch, drag, placement and found effects. The crosshairs, stars, lamp,
 * cursor, tooltip and menu-bar methods drive HUD objects looked up by fixed names. The Display
 * methods draw with Unity's immediate-mode GUI, so they belong in a GUI pass, while Move and
 * Animate advance the objects. initialize must run first to set GL, and InitMenuitems sets bar and
 * inventorylist, which up, down, MenuClick and DragEnd use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class GOsScript : MonoBehaviour
{
	/// <summary>
	/// Set by initialize; it supplies skins, translations and level state, and the Items and
	/// MenuItems sets that several methods reach into.
	/// </summary>
	public GLScript GL;
	
	public int test = 0;
	/// <summary>
	/// Every index held in ItemsToFind, AdItemsToFind, hintonitem and dragitemindex is a position
	/// in this array.
	/// </summary>
	public GameObject[] GOs;
	public int levelWidth = 0;
	public int levelHeight = 0;
	
	public bool ItemsToFindArrayInitialized = false;
	public int[] itspr;
	
	/// <summary>
	/// Number of on-screen name slots. The constructor sizes ItemsToFind, Namewidth, DisplayName
	/// and DisplayTooltip from it. It is distinct from itemsToFindCount below, which caches the
	/// number of unfound items.
	/// </summary>
	public int ItemsToFindCount = 10;
	public int[] ItemsToFind;
	/// <summary>
	/// Queue of GOs indices that refill found slots, padded with -1; DoSearchlistReplacement takes
	/// from its front.
	/// </summary>
	public int[] AdItemsToFind;
	/// <summary>
	/// Pixel width of each slot's name as measured with the "OFF" style; middle slots are sized
	/// from the widths at index ±2.
	/// </summary>
	public int[] Namewidth;
	public int Nameheight;
	/// <summary>
	/// DisplayName holds the possibly shortened text shown in a slot; DisplayTooltip holds the full
	/// name only when it was shortened, and is empty otherwise.
	/// </summary>
	public string[] DisplayName;
	public string[] DisplayTooltip;
	/// <summary>
	/// Column width and row height of the two-row name grid laid out by ItemnamePosition.
	/// </summary>
	public int NameGridx = 138;
	public int NameGridy = 26;
	public GUISkin NamesSkin;
	
	public int timertime = 0;
	
	public string[] levelitemstranslations;
	
	/// <summary>
	/// Queue of waypoints the hint crosshairs visit in turn. An x of -1 marks an empty entry, and
	/// the last filled entry is the hinted item's position.
	/// </summary>
	public Vector3[] CrosshairsGolist = new Vector3[1];
	/// <summary>
	/// Number of calls left before the crosshairs take the next waypoint.
	/// </summary>
	public int CrosshairsGocounter = 0;
	
	public bool HandleCrosshairsFlag = false;
	
	/// <summary>
	/// GOs index of the item the current hint points at, or -1 for none.
	/// </summary>
	public int hintonitem = 0;
	/// <summary>
	/// HandleCrosshairs sets 99 once the crosshairs start fading out, and resets it to 0 when they
	/// are gone and the hint button is restored.
	/// </summary>
	public int fadestate = 0;
	
	public int dragitemindex = 0;
	public bool dragging = false;
	
	public InventoryScript inventorylist;
	
	public bool rm3d;
	
	/// <summary>
	/// Set by Click after each find or placement, from CheckIfRoundIsFinished.
	/// </summary>
	public bool RoundIsFinished;
	
	/// <summary>
	/// Reload progress of the hint button, from 0 to 100; MenuClick only gives a hint at exactly
	/// 100.
	/// </summary>
	public float hintLoaderPercent = 100;
	
	public GOScript bar;
	/// <summary>
	/// Bar y positions for the raised and lowered states, both set by InitMenuitems.
	/// </summary>
	public int menubarup = 0;
	public int menubardown = 0;
	/// <summary>
	/// Difference between the raised position and the bar's current y. Name labels subtract it from
	/// their y so they follow the bar.
	/// </summary>
	public float menubardy = 0;
	public bool itsup = false;
	
	public bool shakeItemsToFind = false;
	public bool shakeBonusItems = false;
	/// <summary>
	/// Alternates between 2 and -2 on each ShakeItemsInSearchlist call; ShakeBonusItems reuses the
	/// current value.
	/// </summary>
	public int shakeValue = 0;
	
	public bool noFoundeffectGFX = false;
	public bool noMouseDeactivator = false;
	
	/// <summary>
	/// Tooltip state for ShowTooltip and HandleTooltip. tooltipStarttime is when a pending text was
	/// first requested, and actTooltipStarttime is when it became visible. actTooltipMinDisplayTime
	/// is how long it must stay before an empty request can clear it.
	/// </summary>
	public string actTooltip = string.Empty;
	public float tooltipStarttime = 0;
	public bool actTooltipVisible = false;
	public Vector2 actTooltipPosition = default(Vector2);
	public float actTooltipStarttime = 0;
	public float actTooltipMinDisplayTime = 0;
	
	public string cursorName = string.Empty;
	public string bonusItemName = string.Empty;
	
	/// <summary>
	/// Per-display fade state stepped by DoFading; the rotating flag with its counter makes the
	/// text blink between shown and hidden.
	/// </summary>
	public int ScoreFademode = defs.NoFading;
	public float ScoreFadespeed = 0.002f;
	public bool ScoreFadeIsRotating = true;
	public int ScoreFadeRotationCounter = 0;
	
	public int TimeFademode = defs.NoFading;
	public float TimeFadespeed = 0.002f;
	public bool TimeFadeIsRotating = true;
	public int TimeFadeRotationCounter = 0;
	
	/// <summary>
	/// Cached by CheckIfRoundIsFinished.
	/// </summary>
	public int bonusitemsToFind = 0;
	public int itemsToFindCount = 0;
	public int itemsToMoveCount = 0;
	
	public bool CrosshairsEnabled = true;
	public bool BonusHintsEnabled = true;
	
	public Vector2 bonusitemsStarTargetPos = default(Vector2);
	
	/// <summary>
	/// Set by downAtOnce so that only the next upAtOnce snaps the bar back up.
	/// </summary>
	public bool setDownAtOnce = false;
	
	public float lastClickTime = 0f;
	/// <summary>
	/// Click-rate accumulator: fast clicks add to it, UpdateMousedeactivator drains it, and above 1
	/// clicks are ignored.
	/// </summary>
	public float timeBarrel = 0;
	
	/// <summary>
	/// Minimum hit sizes for HitTest: the first pass uses _minClickArea, the box-only second pass
	/// the larger _minClickArea2.
	/// </summary>
	public float _minClickArea = 20;
	public float _minClickArea2 = 40;
	
	public int lastdisplayedtime = 0;
	/// <summary>
	/// Array sizes are fixed here from ItemsToFindCount, while AdItemsToFind always gets 100 slots.
	/// </summary>
	public GOsScript()
	{
		ItemsToFind = new int[ItemsToFindCount];
		AdItemsToFind = new int[100];
		Namewidth = new int[ItemsToFindCount];
		DisplayName = new string[ItemsToFindCount];
		DisplayTooltip = new string[ItemsToFindCount];
	}
	
	// Methods
	public virtual void DoDeactivateMouseTooltip()
	{
		// Shows the warning centred on screen, with no delay and a 5-second minimum display, while
		// the click limiter is tripped.
		if (MousedeactivatorActive()) {
			Vector2 pos = default(Vector2);
			pos.x = globals.screenwidth / 2;
			pos.y = globals.screenheight / 2;
			ShowTooltip(GL.GetTranslation("Clicking too fast will deactivate mouse"), pos, 0, 5);
		}
	}
	
	public virtual float getTp( GUISkin skin )
	{
		// The skin's first custom style stores alpha at twice the transparency value, so a fully
		// opaque alpha of 1 reads back as 0.5.
		return skin.customStyles[0].normal.textColor.a / 2;
	}
	
	public virtual void setTp( GUISkin skin, float value )
	{
		// Clamping to 0..0.5 makes the stored alpha land exactly on 0 or 1. The exact comparisons
		// with 0 and 0.5 in DoFading and the FadeStart methods can then match after an
		// overshooting step; e.g. 0.49 + 0.02 is stored as 0.5.
		if (value > 0.5f) {
			value = 0.5f;
		}
		if (value < 0) {
			value = 0;
		}
		float val = value * 2;
		Color textcolor = skin.customStyles[0].normal.textColor;
		textcolor.a = val;
		skin.customStyles[0].normal.textColor = textcolor;
	}
	
	public virtual void StartScoreFading()
	{
		// Starts from full opacity so that DoFading fades the score down. The rotating flag is
		// left untouched, so the score only blinks if no FadeStartScore call has cleared it.
		ScoreFademode = defs.FadeOut;
		setTp(GL.scoreSkin, 0.5f);
		ScoreFadeRotationCounter = 0;
	}
	
	public virtual void FadeStartScore( int Fademode, float Fadespeed )
	{
		// A request is dropped when it is already the current mode or the text already sits at
		// that mode's end value, so calling this every frame does not restart the fade.
		if (!(GL.showTimeAndScore)) {
			return;
		}
		if (ScoreFademode == Fademode) {
			return;
		}
		if (Fademode == defs.FadeIn && getTp(GL.scoreSkin) == 0.5f) {
			return;
		}
		if (Fademode == defs.FadeOut && getTp(GL.scoreSkin) == 0) {
			return;
		}
		// A new request stops any blinking. It also passes the mode and speed to the "score
		// background" object so that it fades along with the text.
		ScoreFadespeed = Fadespeed;
		ScoreFademode = Fademode;
		ScoreFadeIsRotating = false;
		ScoreFadeRotationCounter = 0;
		((GOScript)GOs[GetItemindex("score background")].GetComponent(typeof(GOScript))).Fadespeed = ScoreFadespeed;
		((GOScript)GOs[GetItemindex("score background")].GetComponent(typeof(GOScript))).setFade(Fademode);
	}
	
	public virtual void FadeStartTime( int Fademode, float Fadespeed )
	{
		// Same rules as FadeStartScore, applied to the time text and the "time background" object.
		if (!(GL.showTimeAndScore)) {
			return;
		}
		if (TimeFademode == Fademode) {
			return;
		}
		if (Fademode == defs.FadeIn && getTp(GL.timeSkin) == 0.5f) {
			return;
		}
		if (Fademode == defs.FadeOut && getTp(GL.timeSkin) == 0) {
			return;
		}
		TimeFadespeed = Fadespeed;
		TimeFademode = Fademode;
		TimeFadeIsRotating = false;
		TimeFadeRotationCounter = 0;
		((GOScript)GOs[GetItemindex("time background")].GetComponent(typeof(GOScript))).Fadespeed = TimeFadespeed;
		((GOScript)GOs[GetItemindex("time background")].GetComponent(typeof(GOScript))).setFade(Fademode);
	}
	
	public virtual void DoFading( string id, GUISkin skin )
	{
		if (!(GL.showTimeAndScore)) {
			return;
		}
		// Works on local copies of the chosen display's fields and writes them back at the end;
		// the fade speed is only read.
		int fm = 0;
		float fs = 0;
		bool ir = false;
		int rc = 0;
		if (id == "Score") {
			fm = ScoreFademode;
			fs = ScoreFadespeed;
			ir = ScoreFadeIsRotating;
			rc = ScoreFadeRotationCounter;
		}
		if (id == "Time") {
			fm = TimeFademode;
			fs = TimeFadespeed;
			ir = TimeFadeIsRotating;
			rc = TimeFadeRotationCounter;
		}
		// Each call steps the transparency by fs; e.g. with fs 0.02 a fade from 0 to 0.5 takes
		// about 25 calls.
		if (fm == defs.FadeIn) {
			if (getTp(skin) < 0.5f) {
				setTp(skin, getTp(skin) + fs);
				if (getTp(skin) == 0.5f) {
					// At full opacity a rotating fade turns back down while its counter is at most
					// 15; otherwise it stops.
					if (ir && rc <= 15) {
						fm = defs.FadeOut;
						rc = rc + 1;
					}
					else
						fm = defs.NoFading;
				}
			}
		}
		// This is not an else branch, so a fade-in that has just turned into a fade-out takes its
		// first downward step in the same call.
		if (fm == defs.FadeOut) {
			if (getTp(skin) > 0) {
				setTp(skin, getTp(skin) - fs);
				if (getTp(skin) == 0) {
					// At zero a rotating fade turns back up. A plain fade-out goes through
					// FadeSwitchOff, which pins the value at 0 and ends the fade in the same call.
					if (ir) {
						fm = defs.FadeIn;
						rc = rc + 1;
					}
					else
						fm = defs.FadeSwitchOff;
				}
			}
		}
		if (fm == defs.FadeSwitchOff) {
			setTp(skin, 0);
			fm = defs.NoFading;
		}
		// Ids other than "Score" and "Time" change nothing, since both write-backs are keyed on
		// the id.
		if (id == "Score") {
			ScoreFademode = fm;
			ScoreFadeIsRotating = ir;
			ScoreFadeRotationCounter = rc;
		}
		if (id == "Time") {
			TimeFademode = fm;
			TimeFadeIsRotating = ir;
			TimeFadeRotationCounter = rc;
		}
	}
	
	public virtual void toggleShaker()
	{
		shakeItemsToFind = !shakeItemsToFind;
	}
	
	public virtual void toggleBonusShaker()
	{
		shakeBonusItems = !shakeBonusItems;
	}
	
	public virtual void DoBonusstar()
	{
		// Star hints run only while the menu bar is up, bonus hints are enabled and the click
		// limiter is not tripped.
		if (!(BonusHintsEnabled) || !(itsup) || MousedeactivatorActive()) {
			return;
		}
		Vector2 pos = default(Vector2);
		int cnt = 0;
		GOScript go = GetScript("bonusstar");
		// While hidden, the bonus star appears on a random unfound bonus item with a chance of
		// 2000 in 1,000,000 per call, i.e. 0.2%.
		if (go.visible == false && System.Convert.ToDouble(tools.rand(0, 1000000)) < 2000) 
		{
			cnt = (GL.Items.countBonusitemsToFind());
			if ((cnt > 0)) 
			{
				pos = (GL.Items.getBonusitemsToFindRandomPos());
				go.setPositionX((pos.x));
				go.setPositionY((pos.y));
				go.anicounter = 1;
				go.animode = 1;
				go.setVisible((true));
			}
		}
		// A zero lastFoundTime counts as unset and starts the wait from now.
		if ((GL.lastFoundTime == 0)) 
		{
			GL.lastFoundTime = (Time.time);
		}
		// The item star appears only after waitForItemHintTime has passed since the last find,
		// with half the bonus star's chance per call.
		if (!(Time.time <= (GL.lastFoundTime + GL.waitForItemHintTime))) 
		{
			go = GetScript("itemstar");
			if (go.visible == false && System.Convert.ToDouble(tools.rand(0, 1000000)) < 1000) 
			{
				cnt = (GL.Items.countItemsToFind());
				if ((cnt > 0)) 
				{
					pos = (GL.Items.getItemsToFindRandomPos());
					go.setPositionX((pos.x));
					go.setPositionY((pos.y));
					go.anicounter = 1;
					go.animode = 1;
					go.setVisible((true));
				}
			}
		}
	}
	
	public virtual bool MousedeactivatorActive()
	{
		// True after fast clicking, until UpdateMousedeactivator drains the barrel back to 1 or
		// below.
		return timeBarrel > 1;
	}
	
	public virtual void Mousedeactivator( Vector2 mousepos, int itemselected, bool itemfound )
	{
		GOScript go = null;
		float t = 0;
		float d = 0;
		t = (Time.time);
		d = t - lastClickTime;
		int minclicktime = 2;
		// Only clicks less than 2 seconds apart count, and only when they did not find an item.
		if (!(d >= minclicktime) && !noMouseDeactivator) {
			if ((!(itemfound))) {
				if ((itemselected >= 0 && itemselected < GL.Items.GOs.Length)) {
					go = (GOScript)GL.Items.GOs[itemselected].GetComponent(typeof(GOScript));
				}
				else
					go = null;
				// Clicks on nothing, or on an object that is not a door, item switch or toggle,
				// add to the barrel; clicks on those three kinds never do.
				if ((go == null || (go.door == -1 && go.itemswitch == -1 && String.IsNullOrEmpty(go.toggle)))) {
					// A quicker click adds more: a click 0.4 s after the previous one adds (1 -
					// 0.4 / 2) * 0.5 = 0.4, and one 1.9 s later adds 0.025.
					timeBarrel += (1 - d / minclicktime) * 0.5f;
					// Once past 1, the barrel jumps to 1.75. At 0.01 per UpdateMousedeactivator
					// call, that keeps the limiter active for 75 calls.
					if (timeBarrel > 1) {
						timeBarrel = 1.75f;
					}
				}
			}
		}
		// Every click updates the timestamp, ignored or found ones too, so the next gap is always
		// measured from the latest click.
		lastClickTime = t;
		// Only when the BlurEffect is not already enabled, it is primed with no iterations and
		// spread 0.3, and GL gets blur speed 4 with cycling off.
		if (timeBarrel > 1) {
			Camera cam = Camera.main;
			BlurEffect blur = cam.GetComponent("BlurEffect") as BlurEffect;
			if (!(blur.enabled)) {
				blur.iterations = 0;
				blur.blurSpread = 0.3f;
				GL.blurSpeed = 4;
				GL.blurCycle = false;
			}
		}
		MousedeactivatorSound();
	}
	
	public virtual void UpdateMousedeactivator( Vector2 mousepos )
	{
		// Decays by 0.01 per call and floors at 0.
		timeBarrel -= (0.01f);
		if (!(timeBarrel >= 0)) {
			timeBarrel = 0;
		}
		Camera cam = Camera.main;
		BlurEffect blur = cam.GetComponent("BlurEffect") as BlurEffect;
		// Below 1, a running blur gets speed -4, the counterpart of the 4 set when the limiter
		// trips.
		if (!(timeBarrel >= 1)) {
			if (blur.enabled) {
				GL.blurCycle = false;
				GL.blurSpeed = -4;
			}
		}
	}
	
	public virtual void MousedeactivatorSound()
	{
		// Plays the time background's custom1 sound on each click while the limiter is tripped.
		if (timeBarrel > 1) {
			GOScript timebg = GetScript("time background");
			timebg.playsound("custom1");
		}
	}
	
	public virtual void SetCursor( String name )
	{
		// Cursor objects are named "cursor" plus the cursor name. cursorName records which one
		// UpdateCursor, CursorClicked and ClearCursor act on.
		int k = GetItemindex("cursor" + name);
		GOScript cl = null;
		if (k > -1) {
			cl = GetScript(((GOScript)GOs[k].GetComponent(typeof(GOScript))).name);
			cl.setVisible(true);
			cursorName = name;
		}
		else
			Debug.Log("SetCursor Error: " + "cursor" + name + " could not be found");
	}
	
	public virtual void ClearCursor()
	{
		int k = GetItemindex("cursor" + cursorName);
		GOScript cl = null;
		if (k > -1) {
			cl = GetScript(((GOScript)GOs[k].GetComponent(typeof(GOScript))).name);
			cl.setVisible(false);
			cursorName = string.Empty;
		}
		else
			Debug.Log("ClearCursor Error: " + "cursor" + cursorName + " could not be found");
	}
	
	public virtual void UpdateCursor( Vector2 mousepos )
	{
		// With no cursor set, nothing follows the mouse.
		if ((cursorName == string.Empty)) {
			return;
		}
		int k = GetItemindex("cursor" + cursorName);
		GOScript cl = null;
		if (k > -1) {
			cl = GetScript(((GOScript)GOs[k].GetComponent(typeof(GOScript))).name);
			cl.setPosition((mousepos));
		}
	}
	
	public virtual void CursorClicked()
	{
		if ((cursorName == string.Empty)) {
			return;
		}
		int k = GetItemindex("cursor" + cursorName);
		GOScript cl = null;
		if (k > -1) {
			cl = GetScript(((GOScript)GOs[k].GetComponent(typeof(GOScript))).name);
			cl.playsound("click");
		}
	}
	
	public virtual void UpdateLamp( Vector2 mousepos )
	{
		// The lamp is a window that follows the mouse, and four mask objects fill the rest of the
		// screen above, below, left and right of it.
		int k = GetItemindex("lamp");
		if ((k < 0)) {
			return;
		}
		GOScript cl = null;
		cl = GetScript(((GOScript)GOs[k].GetComponent(typeof(GOScript))).name);
		if ((cl.visible)) {
			cl.setPositionX((mousepos.x));
			cl.setPositionY((mousepos.y));
			// w and h are the lamp's size; their halves use integer division, so an odd size loses
			// half a pixel.
			int w = (int)cl.b;
			int h = (int)cl.h;
			// Top mask: full width and as tall as the space above the lamp, centred in that space;
			// e.g. mouse y 300 and lamp height 200 give height 200 at y 100.
			cl = (GOScript)GOs[GetItemindex("lampoutside")].GetComponent(typeof(GOScript));
			cl.b = globals.screenwidth;
			cl.h = mousepos.y - h / 2;
			cl.setPositionX((float)512);
			cl.setPositionY((mousepos.y - h / 2) / 2);
			cl = (GOScript)GOs[GetItemindex("lampoutsideu")].GetComponent(typeof(GOScript));
			cl.b = globals.screenwidth;
			cl.h = globals.screenheight - (mousepos.y + h / 2);
			cl.setPositionX((float)512);
			cl.setPositionY(mousepos.y + h / 2 + cl.h / 2);
			// The left and right masks cover only the lamp's own rows, from the screen edge to the
			// lamp's side.
			cl = (GOScript)GOs[GetItemindex("lampoutsidel")].GetComponent(typeof(GOScript));
			cl.b = mousepos.x - w / 2;
			cl.h = h;
			cl.setPositionX((mousepos.x - w / 2) / 2);
			cl.setPositionY(mousepos.y);
			cl = (GOScript)GOs[GetItemindex("lampoutsider")].GetComponent(typeof(GOScript));
			cl.b = globals.screenwidth - (mousepos.x + w / 2);
			cl.h = h;
			cl.setPositionX(mousepos.x + w / 2 + cl.b / 2);
			cl.setPositionY(mousepos.y);
		}
	}
	
	public virtual void Animate()
	{
		int o = 0;
		// Goes over every object in array order and forwards the call to its GOScript.
		while (o < GOs.Length) {
			((GOScript)GOs[o].GetComponent(typeof(GOScript))).Animate();
			o = o + 1;
		}
	}
	
	public virtual void flushVars()
	{
		int nObj = 0;
		while (nObj < GOs.Length) {
			((GOScript)GOs[nObj].GetComponent(typeof(GOScript))).flushVars();
			nObj = nObj + 1;
		}
	}
	
	public virtual void Move()
	{
		int o = 0;
		GOScript go = null;
		while (o < GOs.Length) {
			// Each object is looked up again by name, so with duplicate names the last object of
			// that name moves once per duplicate and the others not at all.
			go = GetScript(((GOScript)GOs[o].GetComponent(typeof(GOScript))).name);
			go.Move();
			o++;
		}
		// The background taken from GL moves after the items.
		GOScript ibg = (GOScript)GL.back.GetComponent(typeof(GOScript));
		ibg.Move();
		if ((inventorylist)) {
			inventorylist.update();
		}
		// InitMenuitems enables crosshairs handling only when both crosshairs objects exist.
		if ((HandleCrosshairsFlag)) {
			HandleCrosshairs();
			HandleBonusitemsStars();
		}
	}
	
	public virtual int GetRandomItemToFind()
	{
		bool visibilityreq = true;
		int fnd = -1;
		bool goout = false;
		GOScript go = null;
		// n chooses which matching entry wins. The walk counts matching slots around the list with
		// wrap-around and takes the n-th match; e.g. with 3 matches and n 5, it lands on the
		// second match of the second pass.
		int n = RuntimeServices.UnboxInt32(tools.rand(1, 100));
		int c = 0, i = 1000, ItemsToFindIndex = 0;;
		// goout is never set in these loops, so each runs its full 1000 steps. fnd keeps the first
		// hit, because c only grows afterwards and never equals n again.
		while (goout == false && i > 0) {
			if ((ItemsToFind[ItemsToFindIndex] > -1 && ItemsToFind[ItemsToFindIndex] < GOs.Length)) {
				go = GetScript(((GOScript)GOs[ItemsToFind[ItemsToFindIndex]].GetComponent(typeof(GOScript))).name);
			}
			else
				go = null;
			// Empty slots (-1), found items and items whose visibility differs from visibilityreq
			// do not count.
			if ((go != null && go.found == false && go.visible == visibilityreq)) {
				c = c + 1;
			}
			if (c == n) {
				fnd = ItemsToFind[ItemsToFindIndex];
			}
			else {
				ItemsToFindIndex = ItemsToFindIndex + 1;
				if (ItemsToFindIndex == ItemsToFind.Length) {
					ItemsToFindIndex = 0;
				}
			}
			i = i - 1;
		}
		// If no visible unfound item was reached within 1000 steps, the walk repeats and counts
		// hidden items too.
		if (fnd == -1) {
			c = 0;
			i = 1000;
			ItemsToFindIndex = 0;;
			while (goout == false && i > 0) {
				if ((ItemsToFind[ItemsToFindIndex] > -1 && ItemsToFind[ItemsToFindIndex] < GOs.Length)) {
					go = GetScript(((GOScript)GOs[ItemsToFind[ItemsToFindIndex]].GetComponent(typeof(GOScript))).name);
				}
				else
					go = null;
				if ((go != null && go.found == false)) {
					c = c + 1;
				}
				if (c == n) {
					fnd = ItemsToFind[ItemsToFindIndex];
				}
				else {
					ItemsToFindIndex = ItemsToFindIndex + 1;
					if (ItemsToFindIndex == ItemsToFind.Length) {
						ItemsToFindIndex = 0;
					}
				}
				i = i - 1;
			}
		}
		// The pick is also stored as the hinted item; -1 means none.
		hintonitem = fnd;
		return fnd;
	}
	
	public virtual Vector3 GetRandomPos()
	{
		Vector3 pos = default(Vector3);
		// Keeps random points at least 200 pixels from each screen edge.
		int border = 200;
		pos.x = RuntimeServices.UnboxSingle(tools.rand(border, globals.screenwidth - border));
		pos.y = RuntimeServices.UnboxSingle(tools.rand(border, globals.screenheight - border));
		pos.z = 0;
		return pos;
	}
	
	public virtual void HandleBonusitemsStars()
	{
		GOScript bo = GetScript("bonusitemsstarOFF");
		GOScript bn = GetScript("bonusitemsstarON");
		GOScript bt = GetScript("foundbonusitemstar");
		// After 6 blinks the OFF star settles by fading back in; the ON star blinks 12 times.
		if ((bo.FadeIsRotating) && bo.FadeRotationCounter >= 6) {
			bo.FadeIsRotating = false;
			bo.setFade((defs.FadeIn));
		}
		if ((bn.FadeIsRotating) && bn.FadeRotationCounter >= 12) {
			bn.FadeIsRotating = false;
			bn.setFade((defs.FadeIn));
		}
		if ((bt.visible)) {
			// The found-bonus star hides once it has moved to or past its target height.
			if (bt.position.y >= bt.targetposition.y) {
				bt.setVisible((false));
			}
		}
	}
	
	public virtual void HandleCrosshairs()
	{
		GOScript chs = GetScript("crosshairs");
		GOScript csk = GetScript("crosshairs shine");
		GOScript hg = GetScript("hint");
		GOScript hgs = GetScript("hint selected");
		GOScript cl = null;
		bool dointheplace;
		// Each call adds 2 / hintReloadTime percent; e.g. hintReloadTime 100 adds 0.02, so a full
		// reload takes 5000 calls.
		if ((hg.visible) && hintLoaderPercent < 100) {
			hintLoaderPercent = hintLoaderPercent + 2f / GL.hintReloadTime;
			if (hintLoaderPercent >= 100) {
				hintLoaderPercent = 100;
				hg.playsound("custom1");
				hg.setFade((defs.FadeRotation));
			}
			int perc = (int)hintLoaderPercent;
			// Maps progress to frames 11 down to 1; e.g. 35% gives 11 - 3 = frame 8.
			hg.anicounter = 11 - perc / 10;
		}
		// After 6 blinks the reloaded hint button settles into a plain fade-in.
		if ((hg.FadeIsRotating) && hg.FadeRotationCounter >= 6) {
			hg.FadeIsRotating = false;
			hg.setFade((defs.FadeIn));
		}
		if ((chs.visible) && fadestate < 99) {
			// Once the counter is spent and the queue still holds a point, the front point becomes
			// the target and the rest shift forward.
			if (CrosshairsGocounter == 0 && CrosshairsGolist[0].x != -1) {
				chs.targetposition = CrosshairsGolist[0];
				// Each waypoint is held for 50 calls.
				CrosshairsGocounter = 50;
				if (CrosshairsGolist.Length > 1) {
					int i = 0;
					while (i < CrosshairsGolist.Length - 1) {
						CrosshairsGolist[i] = CrosshairsGolist[i + 1];
						i = i + 1;
					}
				}
				// Marks the freed last entry as empty.
				CrosshairsGolist[CrosshairsGolist.Length - 1].x = -1;
			}
			Vector2 pos;
			if (CrosshairsGocounter > 0) {
				CrosshairsGocounter = CrosshairsGocounter - 1;
				// A counter of 0 with an empty queue means the crosshairs have reached the hinted
				// item, so the shine starts blinking.
				if (CrosshairsGocounter == 0 && CrosshairsGolist[0].x == -1) {
					csk.playsound("custom1");
					csk.setFade((defs.FadeRotation));
					chs.setMovemode((2));
					GOScript hitem = (GOScript)GL.Items.GOs[GL.Items.hintonitem].GetComponent(typeof(GOScript));
					// An item that is unseen and has a hiddenitem number gets the "open and
					// reveal" text instead of "Click here".
					if (!hitem.visible && hitem.hiddenitem > -1) {
						dointheplace = true;
					}
					else
						dointheplace = false;
					// Each text shows only while its GL state is not "done". The state then
					// records the hinted item's name.
					if (!dointheplace && GL.crossfadeHintState != "done" || dointheplace && GL.crossfadeDoorHintState != "done") {
						pos = default(Vector2);
						pos.x = chs.targetposition.x;
						pos.y = (chs.targetposition.y - 20);
						if (!dointheplace) {
							ShowTooltip(GL.GetTranslation("Click here"), pos, 0, 5);
							GL.crossfadeHintState = GL.Items.GOs[GL.Items.hintonitem].name;
							Debug.Log("Set crossfadeHintState to " + GL.crossfadeHintState);
						}
						else {
							ShowTooltip(GL.GetTranslation("Click here to open and reveal the item"), pos, 0, 5);
							GL.crossfadeDoorHintState = GL.Items.GOs[GL.Items.hintonitem].name;
							Debug.Log("Set crossfadeDoorHintState to " + GL.crossfadeDoorHintState);
						}
					}
				}
			}
			// On the shine's ninth blink the crosshairs fade out, and fadestate 99 marks the hint
			// as ending.
			if (csk.getFade() != defs.NoFading && csk.FadeRotationCounter == 9) {
				csk.setFade((defs.NoFading));
				chs.setFade((defs.FadeOut));
				fadestate = 99;
			}
			// A hint whose item was found in the meantime (hintonitem -1) ends the same way at
			// once.
			if (GL.Items.hintonitem == -1) {
				csk.setFade((defs.NoFading));
				chs.setFade((defs.FadeOut));
				fadestate = 99;
			}
			float a;
			float tp;
			// Styles 3 and 4 of NamesSkin take the shine's transparency doubled as alpha, so their
			// text fades with the shine.
			a = (csk.getTp() * 2);
			Color textcolor3 = NamesSkin.customStyles[3].normal.textColor;
			textcolor3.a = a;
			NamesSkin.customStyles[3].normal.textColor = textcolor3;
			tp = (csk.getTp() * 2);
			Color textcolor4 = NamesSkin.customStyles[4].normal.textColor;
			textcolor4.a = tp;
			NamesSkin.customStyles[4].normal.textColor = textcolor4;
		}
		else if (fadestate == 99 && chs.visible == false) {
			fadestate = 0;
			hg.setVisible(true);
			hintLoaderPercent = 0;
			hgs.setVisible(false);
			GL.Items.hintonitem = -1;
		}
	}
	
	public virtual void AddToInventory( string inventoryname )
	{
		bool inventory_flag = true;
		bool found = false;
		int cnt = 0;
		while (cnt < GOs.Length) {
			// Matches inventory icons whose name plus "icon" equals "ib " plus the argument; e.g.
			// "keyicon" matches an object named "ib key". Every match is added.
			if (((GOScript)GOs[cnt].GetComponent(typeof(GOScript))).inventoryicon == inventory_flag && GOs[cnt].name + "icon" == "ib " + inventoryname) {
				inventorylist.add((cnt));
				found = true;
			}
			cnt = cnt + 1;
		}
		if (!(found)) {
			Debug.Log("Error: Tried to add " + inventoryname + ", but did not find an item of that name with inventoryicon flag set");
		}
	}
	
	public virtual void DragStart( int itemselected, Vector2 mousepos )
	{
		GOScript go = GetScript(((GOScript)GOs[itemselected].GetComponent(typeof(GOScript))).name);
		Debug.Log("Clicked on Draggable Item: " + go.gameObject.name);
		dragging = true;
		dragitemindex = itemselected;
		// The start state lets HandleDragging offset from the click point and DragEnd restore the
		// layer.
		go.dragOrig = mousepos;
		go.dragging = true;
		go.oldpos = go.offset;
		go.oldlayer = go.position.z;
		// With rm3d the dragged object moves to layer 1 for the drag.
		if (rm3d) {
			go.position.z = 1;
		}
		go.setDragRel(new Vector2(0, 0));
	}
	
	public virtual void HandleDragging( Vector2 mousepos )
	{
		GOScript go = null;
		int i = 0;
		while (i < GOs.Length) {
			go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
			if ((go.dragging)) {
				Vector2 rel = default(Vector2);
				// The drag offset is the mouse movement since DragStart; with rm3d its y part is
				// negated.
				rel.x = mousepos.x - go.dragOrig.x;
				rel.y = mousepos.y - go.dragOrig.y;
				if (rm3d) {
					rel.y = -rel.y;
				}
				go.setDragRel((rel));
			}
			i = i + 1;
		}
	}
	
	public virtual void DragEnd( Vector2 mousepos )
	{
		GOScript go = null;
		int i = 0;
		while (i < GOs.Length) {
			go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
			if ((go.dragging)) {
				// Every dragged object is released, not just the one at dragitemindex.
				go.dragging = false;
				dragging = false;
				go.setDragRel(new Vector2(0, 0));
				if ((rm3d)) {
					go.setPositionZ((go.oldlayer));
				}
				// A dropped inventory icon hides and is put back into the inventory list by its
				// index.
				if ((go.inventoryicon)) {
					go.setVisible((false));
					inventorylist.reconcat((i));
				}
			}
			i = i + 1;
		}
	}
	
	public virtual void HandleFadeOnMouseOverItems( Vector2 mousePosition )
	{
		// Flips y so that the mouse and the bounding rects meet in PointInRect's coordinates.
		mousePosition.y = globals.screenheight - mousePosition.y;
		GOScript go = null;
		int i = 0;
		while (i < GOs.Length) {
			go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
			if ((go.fadeonmouseover)) {
				// Hovering fades an object out and leaving fades it back in. The visibility and
				// transparency checks skip fades that have already finished.
				if ((PointInRect((mousePosition), (go.getBoundingrect()), 0))) {
					if (((go.visible)) || go.getTp() != 0) {
						go.setFade((defs.FadeOut));
					}
				}
				else {
					if (!(go.visible) || go.getTp() != 0.5f) {
						go.setFade((defs.FadeIn));
					}
				}
			}
			i = i + 1;
		}
	}
	
	public virtual void HighlightMapItem( string ln, bool highlight )
	{
		// Level names with underscores map to objects named with spaces; e.g. "Old_Mill" looks for
		// "Old Mill". The level name itself stays the translation key.
		string itemname = ln.Replace("_", " ");
		int k = GetItemindex(itemname);
		if (k > -1) {
			((GOScript)GOs[k].GetComponent(typeof(GOScript))).setVisible((highlight));
			((GOScript)GOs[k].GetComponent(typeof(GOScript))).tooltip = GL.GetTranslation(ln);
		}
	}
	
	public virtual void HighlightMapItems( bool highlight )
	{
		HighlightMapItem(GL.levelName, highlight);
		// The current level is highlighted even when the profile lists no visited levels.
		string[] ln = Settings.GetInstance().ActivePlayerProfile.VisitedLevels;
		Debug.Log("VisitedLevels returned " + ln);
		if ((ln != null)) {
			int i = 0;
			while (i < ln.Length) {
				HighlightMapItem(ln[i], highlight);
				i = i + 1;
			}
		}
	}
	
	public virtual void PrintMapItem( string ln )
	{
		string itemname = ln.Replace("_", " ");
		int k = GetItemindex(itemname);
		if (k > -1) {
			float x;
			float y;
			// The 400 by 40 label ends 14 pixels left of the item's x position and starts at its
			// top edge.
			x = ((GOScript)GOs[k].GetComponent(typeof(GOScript))).position.x - 400 - 14;
			y = ((GOScript)GOs[k].GetComponent(typeof(GOScript))).position.y - ((GOScript)GOs[k].GetComponent(typeof(GOScript))).h / 2;
			int w = 400;
			int h = 40;
			GUI.skin = GL.itemNamesSkin;
			GUIContent ct = new GUIContent(GL.GetTranslation(ln));
			Rect r = new Rect(x, y, w, h);
			Components.Label(r, ct.text, GUI.skin.GetStyle("MapSceneNames"), true, true);
		}
	}
	
	public virtual void DisplayMapSceneNames()
	{
		if (!(GL.showingMap)) {
			return;
		}
		PrintMapItem(GL.levelName);
	}
	
	public virtual void MenuClick( int itemselected, Vector2 mousepos )
	{
		string[] names;
		DialogController dc;
		Vector2 pos = default(Vector2);
		GOScript go;
		GOScript csk;
		GOScript ch;
		GOScript chs;
		int i;
		GOScript s;
		s = ((GOScript)GOs[itemselected].GetComponent(typeof(GOScript)));
		s.playsound("click");
		// Clicking an inventory icon drags it out of the list; any other menu object just closes
		// the inventory.
		if (s.inventoryicon) {
			DragStart(itemselected, mousepos);
			inventorylist.release(itemselected);
			inventorylist.down();
		}
		else {
			inventorylist.down();
		}
		string e = s.gameObject.name;
		if (e == "bonusitemsstarOFF") {
			dc = GL.GetComponent<DialogController>();
			dc.showSkipButton = false;
			dc.StartCoroutine(dc.AddDialogBox("I", "Try to find all 10 bonusitems in a level to unlock features in the extras menu."));
		}
		else if (e == "bonusitemsstarON") {
			dc = GL.GetComponent<DialogController>();
			dc.showSkipButton = false;
			dc.StartCoroutine(dc.AddDialogBox("I", "All bonusitems found. Features in the extras menu have been unlocked."));
		}
		else if (e == "menubutton") {
			Debug.Log("Menubutton pressed");
			PMScript.GetInstance().DisplayMenu();
		}
		else if (e == "map") {
			((GOScript)GOs[GetItemindex("mapscreen")].GetComponent(typeof(GOScript))).setVisible((true));
			GL.showingMap = true;
			HighlightMapItems(true);
		}
		else if (e == "mapscreen") {
			((GOScript)GOs[GetItemindex("mapscreen")].GetComponent(typeof(GOScript))).setVisible((false));
			GL.showingMap = false;
			HighlightMapItems(false);
		}
		else if (e == "hint") {
			// Before the reload finishes, a click only plays the refusal sound.
			if (hintLoaderPercent == 100) {
				GL.Actiontab.hintPressed();
				// Actiontab registers the hint even when crosshairs are disabled or nothing is
				// left to find.
				if (CrosshairsEnabled && GL.Items.countItemsToFind() > 0) {
					pos = (GL.Items.getItemsToFindRandomPos());
					go = GetScript("hint");
					csk = GetScript("crosshairs shine");
					ch = GetScript("crosshairs");
					chs = GetScript("hint selected");
					go.setVisible((false));
					chs.setVisible((true));
					ch.setPositionY((go.position.y + go.offset.y));
					ch.setPositionX((go.position.x + go.offset.x + GL.camx));
					// Every queue entry except the last gets a random screen point, so the
					// crosshairs wander before settling on the item stored in the last entry.
					if (CrosshairsGolist.Length > 1) {
						i = 0;
						while (i < CrosshairsGolist.Length - 1) {
							CrosshairsGolist[i] = GetRandomPos();
							CrosshairsGolist[i].z = ch.position.z;
							i = i + 1;
						}
					}
					CrosshairsGolist[CrosshairsGolist.Length - 1].x = pos.x;
					CrosshairsGolist[CrosshairsGolist.Length - 1].y = pos.y;
					CrosshairsGolist[CrosshairsGolist.Length - 1].z = ch.position.z;
					// A counter of 0 lets HandleCrosshairs take the first waypoint on its next
					// call.
					CrosshairsGocounter = 0;
					SwitchOn("crosshairs");
					ch.setMovemode((1));
					ch.setFade((defs.NoFading));
					SwitchOff("crosshairs shine");
					csk.setFade((defs.NoFading));
					fadestate = 0;
				}
			}
			else
				((GOScript)GOs[GetItemindex("hint")].GetComponent(typeof(GOScript))).playsound("custom2");
		}
		else {
			// Clicks on the selected hint button do nothing while a hint runs.
			if (e == "hint selected") {
				return;
			}
			if (e == "inventory") {
				inventorylist.up();
			}
			else {
				if (e == "inventory selected") {
					inventorylist.down();
				}
			}
		}
	}
	
	public virtual int GetItemswitch( int id )
	{
		int fnd = -1;
		int i = 0;
		while (i < GOs.Length) {
			// Returns the last object whose itemswitch matches, or -1.
			if (id == ((GOScript)GOs[i].GetComponent(typeof(GOScript))).itemswitch) {
				fnd = i;
			}
			i = i + 1;
		}
		return fnd;
	}
	
	public virtual void foundeffect( Vector3 pos, Vector2 size )
	{
		float fsize;
		int max;
		float scale;
		GOScript ef = GetScript("foundeffect");
		ef.setPosition(pos);
		if (!(noFoundeffectGFX)) {
			ef.foundeffectstate = 1;
		}
		// The larger side of the found item decides the effect size.
		if (size.x > size.y) {
			fsize = size.x;
		}
		else
			fsize = size.y;
		max = (int)ef.b;
		// Scale is size / effect width * 2.2, lifted to 0.4 when below 0.3 and capped at 1; e.g. a
		// 50-pixel item with a 200-pixel effect gives 0.55.
		scale = fsize / max * 2.2f;
		if (scale < 0.3f) {
			scale = 0.4f;
		}
		if (scale > 1) {
			scale = 1;
		}
		ef.setScale((scale));
		ef.setRGB(RuntimeServices.UnboxSingle(tools.rand(0.5f, 0.7f)), RuntimeServices.UnboxSingle(tools.rand(0.4f, 0.6f)), RuntimeServices.UnboxSingle(tools.rand(0.3f, 0.5f)));
		ef.playsound("show");
	}
	
	public virtual bool foundeffectPlaying()
	{
		bool yesno;
		GOScript ef = GetScript("foundeffect");
		if (ef.foundeffectstate == 0 && ef.Fademode == defs.NoFading) {
			yesno = false;
		}
		else
			yesno = true;
		return yesno;
	}
	
	public virtual void ShakeItemsInSearchlist()
	{
		GOScript go = null;
		// Starting from 0, the value goes 2, -2, 2, and so on, so listed items jitter between
		// their place and 2 pixels to the right.
		if (shakeValue < 2) {
			shakeValue = 2;
		}
		else
			shakeValue = -2;
		if (shakeItemsToFind) {
			for (int i = 0; i < GOs.Length; i++) {
				go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
				if (ItemInSearchlist(i) > -1) {
					go.setPositionX((go.position.x + shakeValue));
				}
			}
		}
	}
	
	public virtual void ShakeBonusItems()
	{
		GOScript go = null;
		if (shakeBonusItems) {
			for (int i = 0; i < GOs.Length; i++) {
				go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
				// Uses the current shakeValue without changing it, so bonus items jitter only
				// while ShakeItemsInSearchlist keeps alternating it.
				if ((go.bonusitem)) {
					go.setPositionY((go.position.y + shakeValue));
				}
			}
		}
	}
	
	public virtual bool Click( int itemselected, Vector2 mousepos, string dragname )
	{
		bool hit = false;
		// Strips the "ib " marker from a dragged inventory icon's name so it can match usewith and
		// targetpositionof.
		dragname = RemoveInventoryIDFromName(dragname);
		GOScript go = GetScript(((GOScript)GOs[itemselected].GetComponent(typeof(GOScript))).name);
		GOScript go2 = null;
		int tfindples, i;
		// While the limiter is tripped, a click returns false and plays no sound.
		if (GL.MenuItems.MousedeactivatorActive()) {
			return false;
		}
		go.playsound("click");
		// A click acts when it needs nothing and nothing is dragged, when the active cursor
		// matches the object's usewith, or when the dragged item matches its usewith or
		// targetpositionof. Otherwise it returns false.
		if ((dragname == string.Empty && go.usewith == string.Empty || (GL.MenuItems.cursorName != string.Empty && GL.MenuItems.cursorName == go.usewith || (dragname != string.Empty && dragname == go.usewith || dragname != string.Empty && dragname == go.targetpositionof)))) {
			// An item switch opens or closes whatever is linked to it by door or hiddenitem
			// number, and closes unrelated doors that are not kept open.
			if ((go.itemswitch != -1)) {
				i = 0;
				while (i < GOs.Length) {
					go2 = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
					// Only doors and unfound hidden items are touched.
					if (go2.door != -1 || go2.hiddenitem != -1 && !(go2.found)) {
						if ((go2.door == go.itemswitch || go2.hiddenitem == go.itemswitch)) {
							if ((go2.visible)) {
								// Kept-open objects never close again; hidden items hide without
								// their sound.
								if (!(go2.keepopen)) {
									if ((go2.door != -1)) {
										go2.setVisible((false));
									}
									else
										go2.setVisibleAudible((false), (false));
								}
							}
							else {
								if ((go2.door != -1)) {
									go2.setVisible((true));
									// Of the toggles, only opening a door counts as a hit.
									hit = true;
								}
								else
									go2.setVisibleAudible((true), (false));
								// Opening a door with a dragged item uses up that item and clears
								// the switch's usewith, so later clicks need nothing.
								if ((go2.door != -1) && !(dragname == string.Empty)) {
									GL.MenuItems.inventorylist.itemUsed(dragname);
									go.usewith = string.Empty;
								}
							}
						}
						else {
							// Unrelated doors close unless kept open. An unrelated hidden item
							// hides when any door with its number is not kept open.
							if ((go2.door != -1 && !go2.keepopen)) {
								go2.setVisible((false));
							}
							if ((go2.hiddenitem != -1)) {
								int a = 0;
								while (a < GOs.Length) {
									if ((go2.hiddenitem == ((GOScript)GOs[a].GetComponent(typeof(GOScript))).door && ((GOScript)GOs[a].GetComponent(typeof(GOScript))).keepopen == false)) {
										go2.setVisibleAudible((false), (false));
									}
									a = a + 1;
								}
							}
						}
					}
					i = i + 1;
				}
			}
			else if ((go.door != -1)) {
				// Clicking an open door closes it and hides the items behind it; kept-open doors
				// ignore clicks.
				if (go.keepopen == false) {
					i = 0;
					while (i < GOs.Length) {
						go2 = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
						if ((go2.hiddenitem == go.door)) {
							go2.setVisibleAudible((false), (false));
						}
						i = i + 1;
					}
					go.setVisible((false));
				}
			}
			else if ((go.moveable)) {
				DragStart(itemselected, mousepos);
			}
			else if ((go.targetpositionof != string.Empty)) {
				// Places the dragged object on its target spot: the moved object hides, the spot
				// shows, both count as found, and the score uses the moved object's scoreId.
				if ((!(go.found))) {
					((GOScript)GOs[GetItemindex(go.targetpositionof)].GetComponent(typeof(GOScript))).setVisible((false));
					((GOScript)GOs[GetItemindex(go.targetpositionof)].GetComponent(typeof(GOScript))).found = true;
					((GOScript)GOs[GetItemindex(go.targetpositionof)].GetComponent(typeof(GOScript))).foundTime = Time.time;
					if (GetItemindex(go.targetpositionof) == hintonitem) {
						hintonitem = -1;
					}
					go.setVisible((true));
					go.found = true;
					go.foundTime = Time.time;
					hit = true;
					RoundIsFinished = CheckIfRoundIsFinished();
					GL.StartCoroutine(GL.AddScore(mousepos, ((GOScript)GOs[GetItemindex(go.targetpositionof)].GetComponent(typeof(GOScript))).scoreId));
				}
			}
			else {
				// tfindples is the item's slot in the search list, or -1. The value 1000 marks
				// items that count as found without being listed: items clicked with a dragged
				// item, bonus-inventory items and unfound bonus items.
				tfindples = ItemInSearchlist((itemselected));
				if (!(dragname == string.Empty)) {
					tfindples = 1000;
				}
				if (go.bonusinventory) {
					tfindples = 1000;
				}
				if (go.bonusitem) {
					if (!(go.found)) {
						tfindples = 1000;
					}
				}
				// A toggle flips the linked object's visibility whatever else the click does.
				if (go.toggle != string.Empty) {
					((GOScript)GOs[GetItemindex(go.toggle)].GetComponent(typeof(GOScript))).setVisible(((GOScript)GOs[GetItemindex(go.toggle)].GetComponent(typeof(GOScript))).visible==false);
				}
				if ((tfindples > -1)) {
					// Items already found give nothing more.
					if (!(go.found)) {
						go.foundfade();
						go.found = true;
						go.foundTime = Time.time;
						GL.Actiontab.found(GOs[itemselected].name);
						if ((itemselected == hintonitem)) {
							hintonitem = -1;
						}
						GL.MenuItems.foundeffect(go.getSolidPos3(), go.getSolidSize());
						// Inventory items send their "icon" object into the inventory. The score
						// id depends on the kind: inventory, hidden or bonus item, otherwise the
						// item's own scoreId set by InitItemsToFindArray.
						if ((go.inventory || go.bonusinventory)) {
							((GOScript)GOs[GetItemindex(GOs[itemselected].name + "icon")].GetComponent(typeof(GOScript))).jumpToInventory();
							GL.StartCoroutine(GL.AddScore(mousepos, defs.idInventoryItem));
						}
						else {
							if (go.hiddenitem != -1) {
								GL.StartCoroutine(GL.AddScore(mousepos, defs.idHiddenItem));
							}
							else {
								if (go.bonusitem) {
									GL.StartCoroutine(GL.AddScore(mousepos, defs.idBonusItem));
								}
								else {
									GL.StartCoroutine(GL.AddScore(mousepos, ((GOScript)GOs[itemselected].GetComponent(typeof(GOScript))).scoreId));
								}
							}
						}
						hit = true;
						RoundIsFinished = CheckIfRoundIsFinished();
						// A dragged item used to find something is used up.
						if (!(dragname == string.Empty)) {
							GL.MenuItems.inventorylist.itemUsed(dragname);
						}
					}
				}
			}
		}
		// True only when something was found or placed, or a door opened.
		return hit;
	}
	
	public virtual string AdjustDisplayName( string name, int n )
	{
		// The name must contain "(", or LastIndexOf gives -1 and Substring throws; e.g. "Coins
		// (3)" with n 2 becomes "Coins (2)".
		name = name.Substring(0, name.LastIndexOf("("));
		name = name + "(" + n.ToString() + ")";
		return name;
	}
	
	public virtual int ItemInSearchlist( int itemindex )
	{
		int fnd = -1;
		// Every bonus item is represented in the lists by the object flagged firstbonusitem, or by
		// the last such object if there are several.
		if (((GOScript)GOs[itemindex].GetComponent(typeof(GOScript))).bonusitem) {
			for (int i = 0; i < GOs.Length; i++) {
				if (((GOScript)GOs[i].GetComponent(typeof(GOScript))).firstbonusitem) {
					itemindex = i;
				}
			}
		}
		// Returns the last slot holding the index, or -1.
		for (int i = 0; i < ItemsToFind.Length; i++) {
			if (itemindex == ItemsToFind[i]) {
				fnd = i;
			}
		}
		return fnd;
	}
	
	public virtual bool ItemInAdlist( int itemindex )
	{
		bool fnd = false;
		if (((GOScript)GOs[itemindex].GetComponent(typeof(GOScript))).bonusitem) {
			for (int i = 0; i < GOs.Length; i++) {
				if (((GOScript)GOs[i].GetComponent(typeof(GOScript))).firstbonusitem) {
					itemindex = i;
				}
			}
		}
		for (int i = 0; i < AdItemsToFind.Length; i++) {
			if (itemindex == AdItemsToFind[i]) {
				fnd = true;
			}
		}
		return fnd;
	}
	
	public virtual int countBonusitemsToFind()
	{
		int count = 0;
		GOScript go = null;
		for (int i = 0; i < GOs.Length; i++) {
			go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
			if ((go.bonusitem && !go.found)) {
				count = count + 1;
			}
		}
		return count;
	}
	
	public virtual int countItemsToFind()
	{
		int count = 0;
		GOScript go = null;
		for (int i = 0; i < GOs.Length; i++) {
			go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
			// Because bonus items map to the first bonus item, each unfound bonus item is counted
			// when that object is in either list.
			if ((ItemInSearchlist(i) > -1 || ItemInAdlist(i))) {
				if (go.found == false) {
					count = count + 1;
				}
			}
		}
		return count;
	}
	
	public virtual int countItemsToMove()
	{
		int count = 0;
		GOScript go = null;
		for (int i = 0; i < GOs.Length; i++) {
			go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
			// Counts visible moveable objects, whether listed or not.
			if ((go.moveable && go.visible)) {
				count = count + 1;
			}
		}
		return count;
	}
	
	public virtual Vector2 getItemsToFindRandomPos()
	{
		Vector2 pos = default(Vector2);
		int itcnt;
		int foundindex;
		GOScript go = null;
		pos.x = 0;
		pos.y = 0;
		itcnt = countItemsToFind();
		if (itcnt > 0) {
			foundindex = GetRandomItemToFind();
			if (foundindex != -1) {
				go = GetScript(((GOScript)GOs[foundindex].GetComponent(typeof(GOScript))).name);
				// For an unfound item hidden behind something, the position of the object whose
				// itemswitch equals its hiddenitem is returned instead; that object must exist in
				// GL.Items.
				if (go.visible == false && go.hiddenitem > -1) {
					foundindex = GL.Items.GetItemswitch(go.hiddenitem);
					go = (GOScript)GL.Items.GOs[foundindex].GetComponent(typeof(GOScript));
				}
				pos = (go.getSolidPos2());
			}
		}
		// Returns (0, 0) when nothing is left or no item was picked.
		return pos;
	}
	
	public virtual Vector2 getBonusitemsToFindRandomPos()
	{
		Vector2 pos = default(Vector2);
		int itcnt = countBonusitemsToFind(), foundindex;
		GOScript go = null;
		pos.x = 0;
		pos.y = 0;
		if (itcnt > 0) {
			// Picks the k-th unfound bonus item in GOs order by counting down to -1; e.g. k 1
			// takes the second one.
			foundindex = RuntimeServices.UnboxInt32(tools.rand(0, itcnt - 1));
			for (int i = 0; i < GOs.Length; i++) {
				go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
				if ((go.bonusitem && go.found == false)) {
					foundindex = foundindex - 1;
					if (foundindex == -1) {
						pos = (go.getSolidPos2());
					}
				}
			}
		}
		return pos;
	}
	
	public virtual int countBonusitems()
	{
		int count = 0;
		GOScript go = null;
		for (int i = 0; i < GOs.Length; i++) {
			go = GetScript(((GOScript)GOs[i].GetComponent(typeof(GOScript))).name);
			if ((go.bonusitem)) {
				count = count + 1;
			}
		}
		return count;
	}
	
	public virtual bool CheckIfRoundIsFinished()
	{
		itemsToFindCount = countItemsToFind();
		itemsToMoveCount = countItemsToMove();
		bonusitemsToFind = countBonusitemsToFind();
		Debug.Log(itemsToFindCount + " Items to find, " + itemsToMoveCount + " Items to move, " + bonusitemsToFind + " Extraitems to find");
		bool fin = false;
		// Only the item count decides the result; the move and bonus counts are only cached.
		if (itemsToFindCount == 0) {
			fin = true;
		}
		return fin;
	}
	
	public virtual void SetAllLayers( int value )
	{
		int o = 0;
		while (o < GOs.Length) {
			GOScript go = GetScript(((GOScript)GOs[o].GetComponent(typeof(GOScript))).name);
			go.setPositionZ(value);
			o = o + 1;
		}
	}
	
	public virtual void SetLayer( string name, int value )
	{
		int k = GetItemindex(name);
		if (k > -1) {
			GOScript go = GetScript(((GOScript)GOs[k].GetComponent(typeof(GOScript))).name);
			go.setPositionZ(value);
		}
	}
	
	public virtual int GetItemindex( string name )
	{
		int fnd = -1;
		// Returns the last object with the name; a miss is logged and gives -1, so callers that
		// index GOs with the result need the name to exist.
		for (int i = 0; i < GOs.Length; i++) {
			if ((((GOScript)GOs[i].GetComponent(typeof(GOScript))).name == name)) {
				fnd = i;
			}
		}
		if (fnd == -1) {
			Debug.Log("Item " + name + " not found");
			fnd = -1;
		}
		return fnd;
	}
	
	public virtual GOScript GetScript( string name )
	{
		int k = GetItemindex(name);
		// Returns null for unknown names, so callers that use the result directly need the object
		// to exist.
		if ((k <= -1)) {
			return null;
		}
		return ((GOScript)GOs[k].GetComponent(typeof(GOScript)));
	}
	
	public virtual void SwitchOff( string name )
	{
		int k = GetItemindex(name);
		GOScript cl = null;
		if (k > -1) {
			cl = GetScript(((GOScript)GOs[k].GetComponent(typeof(GOScript))).name);
			cl.setVisible((false));
		}
	}
	
	public virtual void SwitchOn( string name )
	{
		int k = GetItemindex(name);
		GOScript cl = null;
		if (k > -1) {
			cl = GetScript(((GOScript)GOs[k].GetComponent(typeof(GOScript))).name);
			cl.setVisible((true));
		}
	}
	
	public virtual bool PointInRect( Vector2 p, Rect r, float minxy )
	{
		// The rect's y is offset by the screen height before testing; callers pass getBoundingrect
		// rects and points with y flipped to match.
		r.y = globals.screenheight + r.y;
		// Rects smaller than minxy grow to it around their centre; e.g. width 10 with minxy 20
		// becomes 20 wide, starting 5 pixels further left.
		if (r.width < minxy) {
			r.x = r.x - (minxy - r.width) / 2;
			r.width = minxy;
		}
		if (r.height < minxy) {
			r.y = r.y - (minxy - r.height) / 2;
			r.height = minxy;
		}
		// Every edge is exclusive, and the right edge ends one pixel early: x must be above r.x
		// and below r.x + width - 1.
		return (!(p.x <= r.x) && !(p.x >= r.x + r.width - 1) && !(p.y >= r.y + r.height) && !(p.y <= r.y)) ? true : false;
	}
	
	public virtual bool Searched( int itemindex )
	{
		bool fnd = false;
		if ((itemindex >= 0 && itemindex < GOs.Length)) {
			GOScript go = GetScript(((GOScript)GOs[itemindex].GetComponent(typeof(GOScript))).name);
			if ((go.found == false)) {
				// An item counts as searched when it is unfound and is either in the search list
				// or a bonus item.
				if ((ItemInSearchlist(itemindex) > -1 || go.bonusitem)) {
					fnd = true;
				}
			}
		}
		return fnd;
	}
	
	public virtual void MakeOverlappingItemsTransparent( int itemToSee )
	{
		int o = 0;
		while (o < GOs.Length) {
			// A transparency of 0.01 marks objects made see-through by an earlier call; they go
			// back to 0.5 first.
			if (((GOScript)GOs[o].GetComponent(typeof(GOScript))).getTp() == 0.01f) {
				((GOScript)GOs[o].GetComponent(typeof(GOScript))).setTp((0.5f));
			}
			o = o + 1;
		}
		GOScript go = GetScript(((GOScript)GOs[itemToSee].GetComponent(typeof(GOScript))).name);
		Rect r = go.getBoundingrect();
		// Builds the target's four corners in the same shifted coordinates that PointInRect uses.
		r.y = r.y + globals.screenheight;
		Vector2 a = default(Vector2);
		a.x = r.x;
		a.y = r.y;
		Vector2 b = default(Vector2);
		b.x = r.x + r.width;
		b.y = r.y;
		Vector2 c = default(Vector2);
		c.x = r.x;
		c.y = r.y + r.height;
		Vector2 d = default(Vector2);
		d.x = r.x + r.width;
		d.y = r.y + r.height;
		o = 0;
		while (o < GOs.Length) {
			if (o != itemToSee) {
				GOScript other = GetScript(((GOScript)GOs[o].GetComponent(typeof(GOScript))).name);
				Rect otherrect = other.getBoundingrect();
				// Only visible objects with a higher z than the target that cover one of its
				// corners turn see-through.
				if ((other.visible) && (other.position.z > go.position.z)) {
					if ((PointInRect((a), (otherrect), 0)) || (PointInRect((b), (otherrect), 0)) || (PointInRect((c), (otherrect), 0)) || (PointInRect((d), (otherrect), 0))) {
						other.setTp((0.01f));
					}
				}
			}
			o = o + 1;
		}
	}
	
	public virtual int HitTest( Vector2 mousePosition, float minClickArea, bool transparencycheck, bool searchedcheck )
	{
		int z = -100000;
		int fnd = -1;
		Color c = default(Color);
		for (int o = 0; o < GOs.Length; o++) {
			GOScript go = GetScript(((GOScript)GOs[o].GetComponent(typeof(GOScript))).name);
			Rect r = go.getBoundingrect();
			// With searchedcheck only items still to find can be hit; ambient, hidden and
			// fading-out objects never are.
			if (!searchedcheck || (searchedcheck && Searched(o))) {
				if (!(go.ambient)) {
					if ((go.visible)) {
						if (go.Fademode != defs.FadeOut && go.Fademode != defs.FadeSwitchOff) {
							if ((PointInRect(mousePosition, r, minClickArea))) {
								// The pixel check reads the alpha under the mouse; without it
								// every point in the rect counts as opaque.
								if (transparencycheck && go.transparencycheck) {
									c = go.GetPixel(mousePosition);
								}
								else
									c = new Color(1, 1, 1, 1);
								// A pixel counts as opaque above alpha 0.6. Rects narrower than
								// _minClickArea or shorter than minClickArea count without that
								// check.
								if (c.a > 0.6f || (r.width < _minClickArea || r.height < minClickArea)) {
									// A strictly higher z wins, compared with the truncated z of
									// the current best, so e.g. a later object at z 5.5 beats an
									// earlier one at 5.7.
									if (!(go.position.z <= z)) {
										z = (int)go.position.z;
										fnd = o;
									}
								}
							}
						}
					}
				}
			}
		}
		return fnd;
	}
	
	public virtual int HitTest( Vector2 mousePosition )
	{
		int fnd = HitTest(mousePosition, _minClickArea, true, false);
		// Unless GL allows only pixel hits, a miss retries with the larger box and only items
		// still to find; a second miss still returns -1.
		if (GL.ItemHitCheckOnPixelOnly == false && fnd == -1) {
			int last;
			last = fnd;
			fnd = HitTest(mousePosition, _minClickArea2, false, true);
			if (fnd == -1) {
				fnd = last;
			}
		}
		return fnd;
	}
	
	public virtual int HitInvisibleTest( Vector2 mousePosition )
	{
		string nam = string.Empty;
		int z = -100000;
		int fnd = -1;
		for (int o = 0; o < GOs.Length; o++) {
			GOScript go = ((GOScript)GOs[o].GetComponent(typeof(GOScript)));
			if (!(go.ambient) && !(go.visible)) {
				// Only hidden drop spots that accept the object being dragged (dragitemindex) can
				// be hit, using their expanded rect.
				if (go.targetpositionof != string.Empty && go.targetpositionof == GOs[dragitemindex].name) {
					Rect r = go.getBoundingrectExpanded();
					if ((PointInRect(mousePosition, r, _minClickArea))) {
						if ((!(go.position.z <= z))) {
							nam = go.gameObject.name + "; ";
							z = (int)go.position.z;
							fnd = o;
						}
					}
				}
			}
		}
		return fnd;
	}
	
	public virtual string GetItemName( int itemnumber )
	{
		string nam = string.Empty;
		if (itemnumber >= 0 && itemnumber < GOs.Length)
			 {
			string lnim;
			// The translation key is the level name, "_$_" and the object name. GetTranslation
			// returning the key unchanged means there is no translation, so the raw name is used.
			lnim = GL.levelName + "_$_" + GOs[itemnumber].name;
			nam = GL.GetTranslation(lnim);
			if (lnim == nam) {
				nam = GOs[itemnumber].name;
			}
		}
		return nam;
	}
	
	public virtual string GetItemCountappendix( int itemnumber )
	{
		string nam = string.Empty;
		int c;
		if (itemnumber >= 0 && itemnumber < GOs.Length) {
			GOScript go = ((GOScript)GOs[itemnumber].GetComponent(typeof(GOScript)));
			// Only the first bonus item gets the count of remaining bonus items appended, e.g. "
			// (3)".
			if ((go.firstbonusitem)) {
				c = countBonusitemsToFind();
				nam = " (" + c + ")";
			}
		}
		return nam;
	}
	
	public virtual Vector2 ItemnamePosition( int i )
	{
		// Even slots form the top row and odd slots the bottom; each pair shares a column. With
		// the defaults 138 and 26, slot 0 sits at (265, 709), slot 1 at (265, 735) and slot 2 at
		// (403, 709).
		int x = 196 + (i / 2 * NameGridx + NameGridx / 2);
		int y = 709 + (i % 2 * NameGridy);
		return new Vector2{x = x, y = y};
	}
	
	public virtual void DisplayItemName( int i, bool asTooltip )
	{
		GUIContent cntnt = null;
		Rect rct = default(Rect);
		Rect emalarm = default(Rect);
		string stylename = null;
		Vector2 pos = ItemnamePosition(i);
		pos.y = pos.y - menubardy;
		GUI.skin = NamesSkin;
		if (!(asTooltip)) {
			// A shortened name carries "N" plus its slot number as GUI tooltip, which
			// DisplayItemNames uses to draw the full name. On "AAAA_Player_Home" names carry "T"
			// plus GL's tooltip text for DisplayTooltips.
			if (DisplayTooltip[i] == string.Empty) {
				if (GL.levelName == "AAAA_Player_Home") {
					cntnt = new GUIContent(DisplayName[i], "T" + GL.itemNamesTooltip);
				}
				else
					cntnt = new GUIContent(DisplayName[i], string.Empty);
			}
			else
				cntnt = new GUIContent(DisplayName[i], "N" + i.ToString());
			// The label is centred on the slot's x.
			rct = new Rect(pos.x - Namewidth[i] / 2, pos.y, Namewidth[i], Nameheight);
		}
		else {
			cntnt = new GUIContent(DisplayTooltip[i], string.Empty);
			// The full name is drawn 25 pixels high in a box reaching 8 pixels past each side, 5
			// above and 8 below.
			rct = new Rect(pos.x - Namewidth[i] / 2, pos.y, Namewidth[i], 25);
			emalarm = new Rect(pos.x - Namewidth[i] / 2 - 6 - 2, pos.y - 3 - 2, Namewidth[i] + 12 + 4, Nameheight + 9 + 4);
			GUI.Box(emalarm, string.Empty);
		}
		// The style is "ON" by default, including empty slots, and "OFF" for found items or for
		// the bonus slot once all bonus items are found. It is "HINT" for the hinted item, or for
		// the bonus slot while a bonus item is hinted. Moveable items add "_moveable".
		if (i < ItemsToFindCount) {
			stylename = "ON";
			if ((ItemsToFind[i] > -1)) {
				if (((GOScript)GOs[ItemsToFind[i]].GetComponent(typeof(GOScript))).firstbonusitem) {
					if (bonusitemsToFind == 0) {
						stylename = "OFF";
					}
				}
				else if (((GOScript)GOs[ItemsToFind[i]].GetComponent(typeof(GOScript))).found) {
					stylename = "OFF";
				}
				if (hintonitem == ItemsToFind[i] || hintonitem > -1 && ((GOScript)GOs[ItemsToFind[i]].GetComponent(typeof(GOScript))).firstbonusitem && ((GOScript)GOs[hintonitem].GetComponent(typeof(GOScript))).bonusitem) {
					stylename = "HINT";
				}
				if (((GOScript)GOs[ItemsToFind[i]].GetComponent(typeof(GOScript))).moveable) {
					stylename = stylename + "_moveable";
				}
			}
			GUI.Label(rct, cntnt, GUI.skin.GetStyle(stylename));
		}
	}
	
	public virtual void DisplayItemsToFindCount( Vector2 mousepos, int count )
	{
		if (!(GL.printing())) {
			return;
		}
		int x = 905;
		// The y position tracks the menu bar's offset, like the item names.
		float y = 734 - (menubarup - bar.position.y + 0.5f);
		int w = 20;
		int h = 40;
		int ofsy = 10;
		int ofsx = 3;
		GUI.skin = NamesSkin;
		string tlt = string.Empty;
		GUI.Label(new Rect(x, y, w, h), new GUIContent(count.ToString(), tlt), GUI.skin.GetStyle("ItemsCounter"));
	}
	
	public virtual void DisplayDebugInfo( int line, string s )
	{
		int x = 10;
		int y = 10 + 28 * line;
		int w = 100;
		int h = 25;
		GUI.skin = NamesSkin;
		GUIContent ct = new GUIContent(s);
		Rect r = new Rect(x, y, w, h);
		Rect emalarm = new Rect(x - 6 - 2, y - 3 - 2, w + 12 + 4, h + 9 + 4);
		GUI.Box(emalarm, string.Empty);
		GUI.Label(r, ct, GUI.skin.GetStyle("ON"));
	}
	
	public virtual void DisplayCheats()
	{
		if (!(GL.printing()) || !(GL.cheatActive)) {
			return;
		}
		int x = 10;
		int y = 10;
		int w = 200;
		int h = 14;
		string sklvl = null;
		Rect r = default(Rect);
		GUI.skin = NamesSkin;
		int a = GL.skillLevel;
		if (a == 1) {
			sklvl = "Skill Level 1 (easy)";
		}
		else
			if (a == 2) {
			sklvl = "Skill Level 2 (normal)";
		}
		else
			if (a == 3) {
			sklvl = "Skill Level 3 (hard)";
		}
		r = new Rect(x, y + h * 0, w, h);
		GUI.Label(r, "CTRL-I: Inventory", GUI.skin.GetStyle("DebugInfo"));
		r = new Rect(x, y + h * 1, w, h);
		GUI.Label(r, "CTRL-U: Shake Items", GUI.skin.GetStyle("DebugInfo"));
		r = new Rect(x, y + h * 2, w, h);
		GUI.Label(r, "CTRL-L: Shake Bonusitems", GUI.skin.GetStyle("DebugInfo"));
		r = new Rect(x, y + h * 3, w, h);
		GUI.Label(r, "CTRL-W: Skip Hog", GUI.skin.GetStyle("DebugInfo"));
		r = new Rect(x, y + h * 4, w, h);
		GUI.Label(r, sklvl, GUI.skin.GetStyle("DebugInfo"));
	}
	
	public virtual void DisplayScore( Vector2 mousepos, int score )
	{
		int x;
		int y;
		int w;
		int h;
		GUIContent ct;
		Rect r;
		if (!(GL.printing())) {
			return;
		}
		if ((itsup)) {
			// With the bar up, the mouse in the bottom 55 pixels within 225 pixels of the left or
			// right edge fades score and time out, and anywhere else fades them in. At speed 0.1
			// each fade takes about 5 DoFading steps.
			if (!(mousepos.y <= globals.screenheight - 55) && !(mousepos.y >= globals.screenheight) && ((mousepos.x < 225 & mousepos.x > 0) || (!(mousepos.x <= globals.screenwidth - 225) && !(mousepos.x >= globals.screenwidth)))) {
				FadeStartScore(defs.FadeOut, 0.1f);
				FadeStartTime(defs.FadeOut, 0.1f);
			}
			else {
				FadeStartScore(defs.FadeIn, 0.1f);
				FadeStartTime(defs.FadeIn, 0.1f);
			}
		}
		x = 68;
		y = 2;
		w = 100;
		h = 40;
		GUI.skin = GL.scoreSkin;
		ct = new GUIContent("SCORE: " + score.ToString());
		r = new Rect(x, y, w, h);
		GUI.Label(r, ct.text, GUI.skin.GetStyle("levelScore"));
	}
	
	public virtual void DisplayTime( Vector2 mousepos, int t )
	{
		GUIContent ct;
		if (!(GL.printing())) {
			return;
		}
		// t arrives in milliseconds and is drawn as hh:mm:ss; e.g. 3725000 gives 3725 s, drawn as
		// 01:02:05.
		t = t / 1000;
		int x = 932;
		int y = 2;
		int w = 20;
		int h = 40;
		int ofsy = 10;
		int ofsx = 3;
		int gracetime = 4;
		if ((itsup)) {
			// timertime counts down 4 seconds from the last find while the bar is up; it is
			// stored, not drawn here.
			timertime = (int)(gracetime - (Time.time - GL.lastFoundTime));
			if (timertime < 0) {
				timertime = 0;
			}
		}
		else
			timertime = 0;
		lastdisplayedtime = t;
		float d = lastdisplayedtime;
		int unit_sec = (int)(d % 10);
		int tens_sec = (int)(d % 60 / 10);
		int unit_mins = (int)(d / 60 % 10);
		int tens_mins = (int)(d / 60 % 60 / 10);
		int unit_hrs = (int)(d / 3600 % 10);
		int tens_hrs = (int)(d / 3600 / 10);
		GUI.skin = GL.timeSkin;
		ct = new GUIContent(string.Empty);
		ct.text = "TIME:";
		GUI.Label(new Rect(x - 50, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
		ct.text = tens_hrs.ToString();
		GUI.Label(new Rect(x - 3 * ofsy, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
		ct.text = unit_hrs.ToString();
		GUI.Label(new Rect(x - 2 * ofsy, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
		ct.text = ":";
		GUI.Label(new Rect(x - 1 * ofsy - 3, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
		ct.text = tens_mins.ToString();
		GUI.Label(new Rect(x + 0 * ofsy, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
		ct.text = unit_mins.ToString();
		GUI.Label(new Rect(x + 1 * ofsy, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
		ct.text = ":";
		GUI.Label(new Rect(x + 2 * ofsy - 4, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
		ct.text = tens_sec.ToString();
		GUI.Label(new Rect(x + 3 * ofsy - ofsx, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
		ct.text = unit_sec.ToString();
		GUI.Label(new Rect(x + 4 * ofsy - ofsx, y, w, h), ct.text, GUI.skin.GetStyle("levelTime"));
	}
	
	public virtual void DisplayItemNames()
	{
		if (!(GL.printing())) {
			return;
		}
		// Recomputed before drawing so the labels follow the moving bar.
		menubardy = GL.MenuItems.menubarup - GL.MenuItems.bar.position.y + 0.5f;
		for (int i = 0; i < ItemsToFind.Length; i++) {
			DisplayItemName(i, false);
		}
		// A hovered shortened name, whose tooltip is "N" plus its slot, is redrawn in full over
		// the list.
		if (GUI.tooltip != string.Empty && GUI.tooltip.Substring(0, 1) == "N") {
			DisplayItemName(int.Parse((GUI.tooltip.Substring(1, GUI.tooltip.Length - 1))), true);
		}
	}
	
	public virtual void ShowTooltip( string s, Vector2 mousepos, int waitForDisplayTime, int minDisplayTime )
	{
		// An empty request clears a shown tooltip only after its minimum display time has passed.
		if ((s == string.Empty)) {
			if (actTooltipVisible && !(Time.time <= actTooltipStarttime + actTooltipMinDisplayTime)) {
				ClearTooltip();
			}
		}
		else if (s != actTooltip && waitForDisplayTime > 0) {
			ClearTooltip();
			tooltipStarttime = Time.time;
			actTooltip = s;
		}
		else if (waitForDisplayTime == 0 || !actTooltipVisible && !(Time.time - tooltipStarttime <= waitForDisplayTime)) {
			actTooltip = s;
			actTooltipVisible = true;
			actTooltipPosition = mousepos;
			// Drawn 30 pixels above the given point.
			actTooltipPosition.y = actTooltipPosition.y - 30;
			actTooltipStarttime = Time.time;
			actTooltipMinDisplayTime = minDisplayTime;
		}
	}
	
	public virtual void ClearTooltip()
	{
		actTooltipVisible = false;
		actTooltip = string.Empty;
	}
	
	public virtual void HandleTooltip()
	{
		if ((actTooltipVisible)) {
			int mg = 20;
			Vector2 pos = actTooltipPosition;
			GUI.skin = NamesSkin;
			string stylename = "TOOLTIP";
			GUIContent ct = new GUIContent(actTooltip);
			Vector2 sz = GUI.skin.GetStyle(stylename).CalcSize(new GUIContent(actTooltip));
			float wd = sz.x;
			float hg = sz.y;
			float x = pos.x - wd / 2;
			float y = pos.y;
			float w = wd;
			float h = hg;
			// Keeps the tooltip 20 pixels inside every screen edge; when it is too big to fit, the
			// right and bottom checks run last and win.
			if (!(x - mg >= 0)) {
				x = mg;
			}
			if (!(x + w + mg <= globals.screenwidth)) {
				x = globals.screenwidth - w - mg;
			}
			if (!(y - mg >= 0)) {
				y = mg;
			}
			if (!(y + h + mg <= globals.screenheight)) {
				y = globals.screenheight - h - mg;
			}
			Rect r = new Rect(x, y, w, h);
			Rect emalarm = new Rect(r.x - 6 - 2, r.y - 3 - 2, r.width + 12 + 4, r.height + 9 + 4);
			GUI.Box(emalarm, string.Empty);
			GUI.Label(r, ct, GUI.skin.GetStyle(stylename));
		}
	}
	
	public virtual void DisplayTooltips( Vector2 mousepos )
	{
		string ts = string.Empty;
		// A GUI tooltip starting with "T" takes priority. Otherwise the object under the mouse
		// supplies its tooltip, except while it is dragged.
		if ((GUI.tooltip != string.Empty && GUI.tooltip.Substring(0, 1) == "T")) {
			ts = GUI.tooltip.Substring(1, GUI.tooltip.Length - 1);
		}
		else {
			Vector2 p;
			GOScript go;
			p = mousepos;
			// HitTest expects the flipped y, so the GUI mouse y is converted first.
			p.y = globals.screenheight - mousepos.y;
			int c = HitTest(p, _minClickArea, true, false);
			if (c != -1) {
				go = ((GOScript)GOs[c].GetComponent(typeof(GOScript)));
				if (!(go.dragging)) {
					ts = go.tooltip;
				}
			}
		}
		ShowTooltip(ts, (mousepos), 1, 1);
		HandleTooltip();
	}
	
	public virtual void ClearListForcedInfo()
	{
		if ((GOs.Length > 0)) {
			for (int i = 0; i < GOs.Length; i++) {
				GOScript go = ((GOScript)GOs[i].GetComponent(typeof(GOScript)));
				// Both flags are reset for every object; InitItemsToFindArray calls this once the
				// list is built.
				go.forcedToAppearInList = false;
				go.forcedToIgnoreInList = false;
			}
		}
	}
	
	public virtual int GetItemindexFromAdItemsToFindList()
	{
		// Pops the front entry. Every entry shifts forward and the last slot keeps its value, so
		// the tail stays -1 while fewer than 100 entries were queued.
		int i = AdItemsToFind[0];
		for (int o = 0; o < (AdItemsToFind.Length - 1); o++) {
			AdItemsToFind[o] = AdItemsToFind[o + 1];
		}
		return i;
	}
	
	public virtual void SetNewItemToSearchlist( int itfpos, int aditem )
	{
		int slotwd;
		int lwnb;
		int rgnb;
		int biggerWidth;
		// -1 means the queue was empty, so the slot keeps its found item.
		if (aditem == -1) {
			return;
		}
		ItemsToFind[itfpos] = aditem;
		GUI.skin = NamesSkin;
		int maxwd;
		int j;
		string nm;
		Vector2 sz;
		maxwd = NameGridx - 10;
		j = 0;
		int index = itfpos;
		nm = GetItemName((ItemsToFind[index])) + GetItemCountappendix((ItemsToFind[index]));
		sz = GUI.skin.GetStyle("OFF").CalcSize(new GUIContent(nm));
		Namewidth[index] = (int)sz.x;
		Nameheight = (int)sz.y;
		DisplayName[index] = nm;
		DisplayTooltip[index] = nm;
		if (Namewidth[index] > maxwd) {
			j = j + 1;
		}
		// Slots 0, 1, 8 and 9 are in the outer columns and get NameGridx - 10. A middle slot
		// shares two columns with its wider neighbour in the same row; e.g. neighbours of 100 and
		// 80 leave (138 - 4) * 2 - 100 = 168.
		if (index < 2 || index > 7) {
			slotwd = maxwd;
		}
		else {
			lwnb = Namewidth[index - 2];
			rgnb = Namewidth[index + 2];
			if (lwnb > rgnb) {
				biggerWidth = lwnb;
			}
			else
				biggerWidth = rgnb;
			slotwd = (NameGridx - 4) * 2 - biggerWidth;
		}
		// Only shortened names keep a full tooltip.
		if (Namewidth[index] > slotwd) {
			int ctr = 0;
			// Drops characters until the name plus "..." fits, removing at most 100.
			while (ctr < 100 && nm.Length > 0 && GUI.skin.GetStyle("OFF").CalcSize(new GUIContent(nm + "...")).x > slotwd) {
				nm = nm.Remove(nm.Length - 1);
				ctr = ctr + 1;
			}
			nm = nm + "...";
		}
		else
			DisplayTooltip[index] = string.Empty;
		DisplayName[index] = nm;
	}
	
	public virtual void DoSearchlistReplacement()
	{
		// Nothing happens while the queue is empty.
		if ((AdItemsToFind[0] == -1)) {
			return;
		}
		int n = 2;
		GOScript go = null;
		for (int i = 0; i < ItemsToFind.Length; i++) {
			if ((ItemsToFind[i] > -1)) {
				go = GetScript(((GOScript)GOs[ItemsToFind[i]].GetComponent(typeof(GOScript))).name);
				// A slot is refilled only after its item has been found for more than 2 seconds.
				if (go.found && !(Time.time - go.foundTime <= n)) {
					SetNewItemToSearchlist(i, GetItemindexFromAdItemsToFindList());
				}
			}
		}
	}
	
	public virtual void InitItemsToFindArray(int itemsCount, int HOGSize, int skillLevel)
	{
		int i;
		int j;
		int n;
		int idx1;
		int idx2;
		object tmp;
		UnityScript.Lang.Array ar;
		int maxn, ai;
		GOScript go;
		if (GOs.Length > 0) {
			// ar holds GOs indices; after each reordering step, earlier positions hold the more
			// preferred candidates.
			ar = new UnityScript.Lang.Array(GOs.Length);
			i = 0;
			while (i < GOs.Length) {
				ar[i] = i;
				i = i + 1;
			}
			j = 0;
			// 1000 random swaps shuffle the order, so items with equal keys in the bubble sorts
			// below end up in random order.
			while (j < 1000) {
				idx1 = RuntimeServices.UnboxInt32(tools.rand(0, GOs.Length - 1));
				if (idx1 > ar.length - 1) {
					idx1 = ar.length - 1;
				}
				idx2 = RuntimeServices.UnboxInt32(tools.rand(0, GOs.Length - 1));
				if (idx2 > ar.length - 1) {
					idx2 = ar.length - 1;
				}
				tmp = ar[idx1];
				ar[idx1] = ar[idx2];
				ar[idx2] = tmp;
				j = j + 1;
			}
			i = 0;
			while (i < GOs.Length - 1) {
				j = 0;
				while (j < GOs.Length - 1) {
					// Sorts by boundingboxb squared, largest first. These bubble sorts only swap
					// on a strict difference, so they are stable and each later pass keeps the
					// earlier order within its groups.
					if ((((GOScript)GOs[(int)ar[j]].GetComponent(typeof(GOScript))).boundingboxb * ((GOScript)GOs[(int)ar[j]].GetComponent(typeof(GOScript))).boundingboxb < ((GOScript)GOs[(int)ar[j + 1]].GetComponent(typeof(GOScript))).boundingboxb * ((GOScript)GOs[(int)ar[j + 1]].GetComponent(typeof(GOScript))).boundingboxb)) {
						tmp = ar[j];
						ar[j] = ar[j + 1];
						ar[j + 1] = tmp;
					}
					j = j + 1;
				}
				i = i + 1;
			}
			i = 0;
			while (i < GOs.Length) {
				// The top 30% by index (widest) score as skill level 1 items, up to 80% as level
				// 2, and the rest as level 3.
				if ((i <= GOs.Length * 0.3f)) {
					((GOScript)GOs[(int)ar[i]].GetComponent(typeof(GOScript))).scoreId = defs.idSkillLevel1Item;
				}
				else if ((i <= GOs.Length * 0.8f)) {
					((GOScript)GOs[(int)ar[i]].GetComponent(typeof(GOScript))).scoreId = defs.idSkillLevel2Item;
				}
				else {
					((GOScript)GOs[(int)ar[i]].GetComponent(typeof(GOScript))).scoreId = defs.idSkillLevel3Item;
				}
				i = i + 1;
			}
			maxn = 0;
			// Easy mode shuffles only the first 30%, those with the largest boundingboxb; normal
			// and hard shuffle the whole list, which undoes the size order.
			switch (skillLevel) {
			case 1:
				maxn = (int)(GOs.Length * 0.3f);
				break;
			case 2:
				maxn = (int)(GOs.Length * 1f);
				break;
			case 3:
				maxn = (int)(GOs.Length * 1f);
				break;
			}
			j = 0;
			while (j < 1000) {
				idx1 = RuntimeServices.UnboxInt32(tools.rand(0, maxn - 1));
				if (idx1 > ar.length - 1) {
					idx1 = ar.length - 1;
				}
				idx2 = RuntimeServices.UnboxInt32(tools.rand(0, maxn - 1));
				if (idx2 > ar.length - 1) {
					idx2 = ar.length - 1;
				}
				tmp = ar[idx1];
				ar[idx1] = ar[idx2];
				ar[idx2] = tmp;
				j = j + 1;
			}
			if (skillLevel == 1) {
				i = 0;
				while (i < GOs.Length - 1) {
					j = 0;
					while (j < GOs.Length - 1) {
						// Easy mode bubbles plain items (hiddenitem == -1) ahead of hidden ones.
						// Hard mode, below, does the reverse.
						if ((((GOScript)GOs[(int)ar[j]].GetComponent(typeof(GOScript))).hiddenitem != -1 && ((GOScript)GOs[(int)ar[j + 1]].GetComponent(typeof(GOScript))).hiddenitem == -1)) {
							tmp = ar[j];
							ar[j] = ar[j + 1];
							ar[j + 1] = tmp;
						}
						j = j + 1;
					}
					i = i + 1;
				}
			}
			if ((skillLevel == 3)) {
				i = 0;
				while (i < GOs.Length - 1) {
					j = 0;
					while (j < GOs.Length - 1) {
						if ((((GOScript)GOs[(int)ar[j]].GetComponent(typeof(GOScript))).hiddenitem == -1 && ((GOScript)GOs[(int)ar[j + 1]].GetComponent(typeof(GOScript))).hiddenitem != -1)) {
							tmp = ar[j];
							ar[j] = ar[j + 1];
							ar[j + 1] = tmp;
						}
						j = j + 1;
					}
					i = i + 1;
				}
			}
			i = 0;
			while (i < GOs.Length - 1) {
				j = 0;
				while (j < GOs.Length - 1) {
					// Inventory items move ahead of all others, then forced items ahead of
					// everything; this last pass has the final say.
					if ((!(((GOScript)GOs[(int)ar[j]].GetComponent(typeof(GOScript))).inventory) && (((GOScript)GOs[(int)ar[j + 1]].GetComponent(typeof(GOScript))).inventory))) {
						tmp = ar[j];
						ar[j] = ar[j + 1];
						ar[j + 1] = tmp;
					}
					j = j + 1;
				}
				i = i + 1;
			}
			i = 0;
			while (i < GOs.Length - 1) {
				j = 0;
				while (j < GOs.Length - 1) {
					if ((!(((GOScript)GOs[(int)ar[j]].GetComponent(typeof(GOScript))).forcedToAppearInList) && (((GOScript)GOs[(int)ar[j + 1]].GetComponent(typeof(GOScript))).forcedToAppearInList))) {
						tmp = ar[j];
						ar[j] = ar[j + 1];
						ar[j + 1] = tmp;
					}
					j = j + 1;
				}
				i = i + 1;
			}
			n = itemsCount;
			j = 0;
			// 100 swaps mix the first itemsCount entries so the preferred items do not appear in
			// sorted order.
			while (j < 100) {
				idx1 = RuntimeServices.UnboxInt32(tools.rand(0, n - 1));
				if (idx1 > n - 1) {
					idx1 = n - 1;
				}
				idx2 = RuntimeServices.UnboxInt32(tools.rand(0, n - 1));
				if (idx2 > n - 1) {
					idx2 = n - 1;
				}
				tmp = ar[idx1];
				ar[idx1] = ar[idx2];
				ar[idx2] = tmp;
				j = j + 1;
			}
			ai = 0;
			// When itemsCount is below 10 and smaller than HOGSize, the visible list shrinks to
			// itemsCount.
			if (itemsCount < 10 && HOGSize > itemsCount) {
				HOGSize = itemsCount;
			}
			go = null;
			Debug.Log("itemsCount: " + itemsCount + " HOGSize: " + HOGSize);
			for (i = 0; i < ItemsToFind.Length; i++) {
				ItemsToFind[i] = -1;
			}
			for (i = 0; i < AdItemsToFind.Length; i++) {
				AdItemsToFind[i] = -1;
			}
			// Takes candidates in order, skipping those isListItem rejects, until itemsCount are
			// placed: the first HOGSize go to ItemsToFind slots and the rest queue in
			// AdItemsToFind.
			for (i = 0; i < GOs.Length; i++) {
				if (ai < itemsCount) {
					go = GetScript(((GOScript)GOs[(int)ar[i]].GetComponent(typeof(GOScript))).name);
					if ((go.isListItem(true))) {
						if (ai < HOGSize) {
							ItemsToFind[ai] = (int)ar[i];
						}
						else {
							AdItemsToFind[ai - HOGSize] = (int)ar[i];
						}
						ai = ai + 1;
					}
				}
			}
		}
		string nm2;
		Vector2 sz2;
		// From here itemsCount means the number of filled slots, and the names are measured to
		// choose a layout.
		itemsCount = HOGSize;
		GUI.skin = NamesSkin;
		int maxwd = NameGridx - 10;
		int overcnt = 0;
		for (i = 0; i < itemsCount; i++) {
			nm2 = GetItemName((ItemsToFind[i])) + GetItemCountappendix((ItemsToFind[i]));
			sz2 = GUI.skin.GetStyle("OFF").CalcSize(new GUIContent(nm2));
			Namewidth[i] = (int)sz2.x;
			Nameheight = (int)sz2.y;
			DisplayName[i] = nm2;
			DisplayTooltip[i] = string.Empty;
			// A name wider than NameGridx - 10 does not fit in one column.
			if (Namewidth[i] > maxwd) {
				overcnt = overcnt + 1;
			}
		}
		int[] ItemsToFindTemplist = new int[ItemsToFindCount];
		for (i = 0; i < ItemsToFindTemplist.Length; i++) {
			ItemsToFindTemplist[i] = -1;
		}
		int rest;
		// With any too-wide name, entries are sorted by width and placed by fixed slot orders;
		// otherwise small lists use fixed slot sets.
		if (overcnt > 0) {
			if (itemsCount > 1) {
				for (i = 0; i < itemsCount - 1; i++) {
					for (j = 0; j < itemsCount - 1; j++) {
						// Sorts ascending by width, swapping ItemsToFind and Namewidth together.
						if ((Namewidth[j] > Namewidth[j + 1])) {
							n = ItemsToFind[j];
							ItemsToFind[j] = ItemsToFind[j + 1];
							ItemsToFind[j + 1] = n;
							n = Namewidth[j];
							Namewidth[j] = Namewidth[j + 1];
							Namewidth[j + 1] = n;
						}
					}
				}
			}
			// Moves the filled entries to the end and blanks the front; e.g. 8 entries land in
			// slots 2 to 9, and slots 0 and 1 become -1. Copying from the back never overwrites an
			// entry still to be read.
			for (i = 0; i < itemsCount; i++) {
				ItemsToFind[ItemsToFindCount - 1 - i] = ItemsToFind[itemsCount - 1 - i];
			}
			for (i = 0; i < ItemsToFindCount - itemsCount; i++) {
				ItemsToFind[i] = -1;
			}
			// Both fixed orders read slots 0 to 9, so they rely on ItemsToFind having ten entries.
			if (overcnt > 2) {
				ItemsToFindTemplist[0] = ItemsToFind[1];
				ItemsToFindTemplist[1] = ItemsToFind[4];
				ItemsToFindTemplist[2] = ItemsToFind[9];
				ItemsToFindTemplist[3] = ItemsToFind[8];
				ItemsToFindTemplist[4] = ItemsToFind[0];
				ItemsToFindTemplist[5] = ItemsToFind[3];
				ItemsToFindTemplist[6] = ItemsToFind[7];
				ItemsToFindTemplist[7] = ItemsToFind[6];
				ItemsToFindTemplist[8] = ItemsToFind[2];
				ItemsToFindTemplist[9] = ItemsToFind[5];
			}
			else {
				ItemsToFindTemplist[0] = ItemsToFind[7];
				ItemsToFindTemplist[1] = ItemsToFind[5];
				ItemsToFindTemplist[2] = ItemsToFind[0];
				ItemsToFindTemplist[3] = ItemsToFind[2];
				ItemsToFindTemplist[4] = ItemsToFind[9];
				ItemsToFindTemplist[5] = ItemsToFind[8];
				ItemsToFindTemplist[6] = ItemsToFind[1];
				ItemsToFindTemplist[7] = ItemsToFind[3];
				ItemsToFindTemplist[8] = ItemsToFind[6];
				ItemsToFindTemplist[9] = ItemsToFind[4];
			}
		}
		else {
			rest = itemsCount;
			switch (rest) {
			// Slot 4 is the top row of the middle of the five columns, so a single name sits
			// centred. Two to six names use fixed slot sets, and seven or more keep their order.
			case 1:
				ItemsToFindTemplist[4] = ItemsToFind[0];
				break;
			case 2:
				ItemsToFindTemplist[4] = ItemsToFind[0];
				ItemsToFindTemplist[5] = ItemsToFind[1];
				break;
			case 3:
				ItemsToFindTemplist[4] = ItemsToFind[0];
				ItemsToFindTemplist[3] = ItemsToFind[1];
				ItemsToFindTemplist[7] = ItemsToFind[2];
				break;
			case 4:
				ItemsToFindTemplist[2] = ItemsToFind[0];
				ItemsToFindTemplist[3] = ItemsToFind[1];
				ItemsToFindTemplist[6] = ItemsToFind[2];
				ItemsToFindTemplist[7] = ItemsToFind[3];
				break;
			case 5:
				ItemsToFindTemplist[2] = ItemsToFind[0];
				ItemsToFindTemplist[3] = ItemsToFind[1];
				ItemsToFindTemplist[6] = ItemsToFind[2];
				ItemsToFindTemplist[7] = ItemsToFind[3];
				ItemsToFindTemplist[4] = ItemsToFind[4];
				break;
			case 6:
				ItemsToFindTemplist[0] = ItemsToFind[0];
				ItemsToFindTemplist[1] = ItemsToFind[1];
				ItemsToFindTemplist[4] = ItemsToFind[2];
				ItemsToFindTemplist[5] = ItemsToFind[3];
				ItemsToFindTemplist[8] = ItemsToFind[4];
				ItemsToFindTemplist[9] = ItemsToFind[5];
				break;
			default:
				for (i = 0; i < ItemsToFind.Length; i++) {
					ItemsToFindTemplist[i] = ItemsToFind[i];
				}
				break;
			}
		}
		for (i = 0; i < ItemsToFind.Length; i++) {
			ItemsToFind[i] = ItemsToFindTemplist[i];
		}
		// Widths are measured again for the new slots first, because the shortening below reads
		// each slot's neighbours.
		for (i = 0; i < ItemsToFind.Length; i++) {
			if (ItemsToFind[i] > -1) {
				nm2 = GetItemName((ItemsToFind[i])) + GetItemCountappendix((ItemsToFind[i]));
				sz2 = GUI.skin.GetStyle("OFF").CalcSize(new GUIContent(nm2));
				Namewidth[i] = (int)sz2.x;
			}
			else
				Namewidth[i] = 0;
		}
		int slotwd;
		int lwnb;
		int rgnb;
		int biggerWidth;
		for (i = 0; i < ItemsToFind.Length; i++) {
			if (ItemsToFind[i] > -1) {
				nm2 = GetItemName((ItemsToFind[i])) + GetItemCountappendix((ItemsToFind[i]));
				DisplayTooltip[i] = nm2;
				// Uses the same slot-width and shortening rule as SetNewItemToSearchlist.
				if (i < 2 || i > 7) {
					slotwd = maxwd;
				}
				else {
					lwnb = Namewidth[i - 2];
					rgnb = Namewidth[i + 2];
					if (lwnb > rgnb) {
						biggerWidth = lwnb;
					}
					else
						biggerWidth = rgnb;
					slotwd = (NameGridx - 4) * 2 - biggerWidth;
				}
				if (Namewidth[i] > slotwd) {
					int ctr = 0;
					while (ctr < 100 && nm2.Length > 0 && GUI.skin.GetStyle("OFF").CalcSize(new GUIContent(nm2 + "...")).x > slotwd) {
						nm2 = nm2.Remove(nm2.Length - 1);
						ctr = ctr + 1;
					}
					nm2 = nm2 + "...";
				}
				else
					DisplayTooltip[i] = string.Empty;
				DisplayName[i] = nm2;
			}
			else {
				DisplayTooltip[i] = string.Empty;
				DisplayName[i] = string.Empty;
			}
		}
		// Forced flags only apply to this build; the round's counts are then cached and the list
		// marked ready.
		ClearListForcedInfo();
		CheckIfRoundIsFinished();
		ItemsToFindArrayInitialized = true;
	}
	
	/// <summary>
	/// The lamp and its four masks switch together; UpdateLamp positions them.
	/// </summary>
	public virtual void SwitchLampOn()
	{
		SwitchOn("lamp");
		SwitchOn("lampoutside");
		SwitchOn("lampoutsidel");
		SwitchOn("lampoutsider");
		SwitchOn("lampoutsideu");
	}
	
	public virtual void SwitchLampOff()
	{
		SwitchOff("lamp");
		SwitchOff("lampoutside");
		SwitchOff("lampoutsidel");
		SwitchOff("lampoutsider");
		SwitchOff("lampoutsideu");
	}
	
	public virtual void up()
	{
		Vector3 targetPosition;
		// Sets only a target, which the bar moves toward, while score and time fade in over about
		// 25 DoFading steps.
		if (itsup == false) {
			targetPosition = bar.position;
			targetPosition.y = menubarup;
			bar.targetposition = targetPosition;
			itsup = true;
			FadeStartScore(defs.FadeIn, 0.02f);
			FadeStartTime(defs.FadeIn, 0.02f);
		}
	}
	
	public virtual void down()
	{
		Vector3 targetPosition;
		if ((itsup)) {
			targetPosition = bar.position;
			targetPosition.y = (float)menubardown;
			bar.targetposition = targetPosition;
			itsup = false;
			FadeStartTime(defs.FadeOut, 0.02f);
			FadeStartScore(defs.FadeOut, 0.02f);
		}
	}
	
	public virtual void upAtOnce()
	{
		// Acts only after downAtOnce has set the flag, and snaps the bar instead of moving it.
		if (itsup == false && setDownAtOnce) {
			setDownAtOnce = false;
			Vector3 targetPosition = bar.position;
			targetPosition.y = menubarup;
			bar.setPosition((targetPosition));
			itsup = true;
			FadeStartScore(defs.FadeIn, 0.5f);
			FadeStartTime(defs.FadeIn, 0.5f);
		}
	}
	
	public virtual void downAtOnce()
	{
		Vector3 targetPosition;
		if ((itsup)) {
			targetPosition = bar.position;
			targetPosition.y = menubardown;
			bar.setPosition((targetPosition));
			itsup = false;
			FadeStartScore(defs.FadeOut, 0.5f);
			FadeStartTime(defs.FadeOut, 0.5f);
			// When a fade starts from full opacity at speed 0.5, a single DoFading step takes the
			// text from 0.5 to 0 and ends the fade, so both texts vanish at once.
			DoFading("Score", GL.scoreSkin);
			DoFading("Time", GL.timeSkin);
			((GOScript)GOs[GetItemindex("score background")].GetComponent(typeof(GOScript))).setTp(0);
			((GOScript)GOs[GetItemindex("time background")].GetComponent(typeof(GOScript))).setTp(0);
			((GOScript)GOs[GetItemindex("foundeffect")].GetComponent(typeof(GOScript))).setVisible((false));
			// The flag lets the next upAtOnce snap back.
			inventorylist.downAtOnce();
			setDownAtOnce = true;
		}
	}
	
	public virtual void calcOffset( GOScript parentobject, string childname )
	{
		Vector3 os = default(Vector3);
		GOScript go = GetScript(childname);
		if ((parentobject && go)) {
			// Offset of the child from the parent, with y measured the other way round. 0.5 is
			// added when their sizes differ in parity; e.g. x 130 against 100 with widths 50 and
			// 101 gives 30.5.
			os.x = Mathf.Round(go.position.x - parentobject.position.x);
			os.y = Mathf.Round(parentobject.position.y - go.position.y);
			os.z = Mathf.Round(go.position.z - parentobject.position.z);
			if ((parentobject.b % 2 != go.b % 2)) {
				os.x = os.x + 0.5f;
			}
			if ((parentobject.h % 2 != go.h % 2)) {
				os.y = os.y + 0.5f;
			}
			go.setOffset((os));
		}
	}
	
	public virtual void updateBonusitemsstarTooltip()
	{
		// Also refreshes bonusitemsToFind. The tooltip shows found over total; e.g. 10 bonus items
		// with 7 left reads "3 / 10".
		int bcnt = GL.Items.countBonusitems();
		bonusitemsToFind = GL.Items.countBonusitemsToFind();
		Debug.Log("bin=" + bcnt + " tofind=" + bonusitemsToFind);
		((GOScript)GOs[GetItemindex("bonusitemsstarOFF")].GetComponent(typeof(GOScript))).tooltip = GL.GetTranslation("Bonus items OFF tooltip") + " " + (bcnt - bonusitemsToFind).ToString() + " / " + bcnt.ToString();
	}
	
	public virtual string RemoveInventoryIDFromName( string name )
	{
		// Removes every "ib " in the name, not only a leading one.
		return name.Replace("ib ", string.Empty);
	}
	
	public virtual void InitMenuitems()
	{
		bool inventory_flag = true;
		string itemname;
		// Score and time start fully transparent and fade in when up raises the bar.
		setTp(GL.scoreSkin, 0);
		setTp(GL.timeSkin, 0);
		CrosshairsEnabled = true;
		BonusHintsEnabled = true;
		int barheight = 10;
		((GOScript)GOs[GetItemindex("hint")].GetComponent(typeof(GOScript))).tooltip = GL.GetTranslation("Hint tooltip");
		((GOScript)GOs[GetItemindex("hint")].GetComponent(typeof(GOScript))).transparencycheck = false;
		((GOScript)GOs[GetItemindex("hint selected")].GetComponent(typeof(GOScript))).transparencycheck = false;
		((GOScript)GOs[GetItemindex("inventory")].GetComponent(typeof(GOScript))).tooltip = GL.GetTranslation("Inventory tooltip");
		((GOScript)GOs[GetItemindex("bonusitemsstarON")].GetComponent(typeof(GOScript))).tooltip = GL.GetTranslation("Bonus items ON tooltip");
		((GOScript)GOs[GetItemindex("map")].GetComponent(typeof(GOScript))).tooltip = GL.GetTranslation("Map tooltip");
		((GOScript)GOs[GetItemindex("menubutton")].GetComponent(typeof(GOScript))).tooltip = GL.GetTranslation("Menubutton tooltip");
		// Also sets bonusitemsToFind, which decides at the end whether the OFF star shows.
		updateBonusitemsstarTooltip();
		((GOScript)GOs[GetItemindex("bonusstar")].GetComponent(typeof(GOScript))).setShader("Particles/Additive");
		((GOScript)GOs[GetItemindex("bonusstar")].GetComponent(typeof(GOScript))).anispeed = (0.5f);
		((GOScript)GOs[GetItemindex("bonusstar")].GetComponent(typeof(GOScript))).camPosRespective = (true);
		((GOScript)GOs[GetItemindex("itemstar")].GetComponent(typeof(GOScript))).anispeed = (1);
		((GOScript)GOs[GetItemindex("itemstar")].GetComponent(typeof(GOScript))).camPosRespective = (true);
		// Each inventory icon's tooltip is translated from "Inventory " plus its name without "ib
		// ".
		for (int i = 0; i < GOs.Length; i++) {
			if (((GOScript)GOs[i].GetComponent(typeof(GOScript))).inventoryicon == inventory_flag) {
				itemname = RemoveInventoryIDFromName(GOs[i].name);
				((GOScript)GOs[i].GetComponent(typeof(GOScript))).tooltip = GL.GetTranslation("Inventory " + itemname);
			}
		}
		SwitchLampOff();
		SwitchOff("hint selected");
		SwitchOff("inventory selected");
		SwitchOff("map selected");
		SwitchOff("menubutton selected");
		SwitchOff("crosshairs");
		SwitchOff("crosshairs shine");
		SwitchOff("foundeffect");
		int bck = GetItemindex("menu background");
		if (bck > -1) {
			// The menu background becomes the bar, and the listed buttons are attached as children
			// with offsets from calcOffset so they move with it.
			bar = (GOScript)GOs[bck].GetComponent(typeof(GOScript));
			bar.toMove = true;
			menubarup = (int)bar.position.y;
			// The lowered y is half the bar height past the screen height, and the bar starts
			// there.
			menubardown = (int)(globals.screenheight + bar.h / 2);
			bar.afaktor = 50f;
			bar.Reibung = 1.15f;
			calcOffset(bar, "hint");
			bar.AddChild((GetItemindex("hint")));
			calcOffset(bar, "hint selected");
			bar.AddChild((GetItemindex("hint selected")));
			calcOffset(bar, "menubutton");
			bar.AddChild((GetItemindex("menubutton")));
			calcOffset(bar, "inventory");
			bar.AddChild((GetItemindex("inventory")));
			bonusitemsStarTargetPos.x = GetScript("bonusitemsstarOFF").position.x;
			bonusitemsStarTargetPos.y = GetScript("bonusitemsstarOFF").position.y;
			calcOffset(bar, "bonusitemsstarOFF");
			bar.AddChild((GetItemindex("bonusitemsstarOFF")));
			calcOffset(bar, "bonusitemsstarON");
			bar.AddChild((GetItemindex("bonusitemsstarON")));
			bar.setPositionY(menubardown);
			menubardy = menubarup - bar.position.y;
		}
		GOScript hg = GetScript("hint");
		// Starts at frame 1 with anispeed 0; HandleCrosshairs sets the frame from the reload
		// progress.
		hg.anispeed = (0);
		hg.anicounter = 1;
		GOScript ef = GetScript("foundeffect");
		if ((ef)) {
			ef.anispeed = 0.5f;
			ef.Fadespeed = 0.01f;
			ef.camPosRespective = (true);
		}
		Vector3 os = default(Vector3);
		GOScript ch = GetScript("crosshairs");
		GOScript csk = GetScript("crosshairs shine");
		if ((ch && csk)) {
			HandleCrosshairsFlag = true;
			ch.toMove = true;
			ch.camPosRespective = true;
			csk.camPosRespective = true;
			// Uses the same offset rule as calcOffset, with a z offset of 1 for the shine.
			os.x = Mathf.Round(csk.position.x - ch.position.x);
			os.y = Mathf.Round(ch.position.y - csk.position.y);
			if ((ch.b % 2 != csk.b % 2)) {
				os.x = os.x + 0.5f;
			}
			if ((ch.h % 2 != csk.h % 2)) {
				os.y = os.y + 0.5f;
			}
			os.z = 1;
			csk.setOffset((os));
			ch.AddChild((GetItemindex("crosshairs shine")));
			// The crosshairs fade at half their configured speed.
			ch.Fadespeed = ch.Fadespeed / 2;
		}
		GOScript ab = GetScript("Inventorybar");
		GOScript mp = GetScript("map");
		GOScript mps = GetScript("map selected");
		if ((ab && mp && mps)) {
			os.x = Mathf.Round(mp.position.x - ab.position.x);
			os.y = Mathf.Round(ab.position.y - mp.position.y);
			if ((ab.b % 2 != mp.b % 2)) {
				os.x = os.x + 0.5f;
			}
			if ((ab.h % 2 != mp.h % 2)) {
				os.y = os.y + 0.5f;
			}
			os.z = 1;
			mp.setOffset((os));
			ab.AddChild((GetItemindex("map")));
			os.x = Mathf.Round(mps.position.x - ab.position.x);
			os.y = Mathf.Round(ab.position.y - mps.position.y);
			if ((ab.b % 2 != mps.b % 2)) {
				os.x = os.x + 0.5f;
			}
			if ((ab.h % 2 != mps.h % 2)) {
				os.y = os.y + 0.5f;
			}
			os.z = 1;
			mps.setOffset((os));
			ab.AddChild((GetItemindex("map selected")));
			inventorylist = (InventoryScript)GL.GetComponent(typeof(InventoryScript));
			// The inventory list is set up only when Inventorybar, map and map selected all exist,
			// and MenuClick, DragEnd and Move rely on it.
			inventorylist.initialize((int)(ab.h / 2 - 95 + 35), 80, GL);
		}
		itemname = string.Empty;
		bonusItemName = string.Empty;
		// The bonus items' display name comes from GL.Items' first bonus item; if several are
		// flagged, the last one wins.
		for (int i = 0; i < GL.Items.GOs.Length; i++) {
			if (((GOScript)GL.Items.GOs[i].GetComponent(typeof(GOScript))).firstbonusitem) {
				bonusItemName = GL.GetTranslation(GL.levelName + "_$_" + GL.Items.GOs[i].name);
				Debug.Log("Bonusitems are " + bonusItemName);
			}
		}
		if ((bonusitemsToFind > 0)) {
			GOScript bnsOff = GetScript("bonusitemsstarOFF");
			bnsOff.setVisible(true);
		}
	}
	
	public virtual void initialize( string levDir, GUISkin skin, GLScript glscriptpointer )
	{
		GL = glscriptpointer;
		NamesSkin = skin;
		hintonitem = -1;
		// Only the "A000_Menu" directory runs with rm3d off, which changes drag layering and the y
		// direction of drag offsets.
		if (levDir == "A000_Menu") {
			rm3d = false;
		}
		else
			rm3d = true;
	}
	
	public virtual void Main()
	{
	}
	
}
