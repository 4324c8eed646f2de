/*
 * Queues dialog lines and shows up to two at once, or one in translation mode. It fades the lines
 * in and out and lays them out inside bounds below a leading space. AddDialogBox is a coroutine
 * that builds a DialogBox, resolves its translation, replaces placeholders and enqueues it. Update
 * moves queued boxes into _dialogBoxes, counts down ttl, starts fade-outs and drops finished
 * boxes. OnGUI handles click-to-advance, the skip button, the translation editor and drawing. The
 * two halves share _dialogBoxes, _queue and the spacing fields. Removed or added box heights go
 * into _spacingDiff, which OnGUI eases to zero so the remaining boxes slide instead of jumping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class DialogController : MonoBehaviour
{	
	public string maleName = "Cian";
	public string femaleName = "Carina";
	public Texture2D[] avatars;
	public Rect bounds;
	public float offset;
	public float timeFactor;
	public GUISkin guiSkin;
	public bool isEmpty;
	public bool isReady;
	public bool showSkipButton;
	/// <summary>
	/// Set only by the skip button; while it is true, AddDialogBox returns without queueing
	/// anything, and nothing in this class sets it back to false.
	/// </summary>
	public bool skipAllPressed;
	public string skipButtonName = string.Empty;
	
	/// <summary>
	/// Set by an advance click so the next Update reports isReady even if the newest box still has
	/// more than 4 seconds left.
	/// </summary>
	private bool _showNext;
	private Queue<DialogBox> _queue;

	private List<DialogBox> _dialogBoxes;
	/// <summary>
	/// OnGUI aliases _dialogBoxes here so the skip button can swap in an empty list for the rest of
	/// that GUI call; the result is written back at the end.
	/// </summary>
	private List<DialogBox> _tempDialogBoxes;

	/// <summary>
	/// While true, a click advances only once the first box has fully faded in, so an early click
	/// cannot skip a box that is still appearing.
	/// </summary>
	private bool   _isFirstDialog;
	private bool   _isPaused;
	/// <summary>
	/// Flips on each added box so consecutive boxes alternate between indented and flush; reset to
	/// false when everything has emptied.
	/// </summary>
	private bool   _isIndented;
	
	/// <summary>
	/// _previousSpacing is the leading space in use, and _currentSpacing is the free space measured
	/// in the latest layout pass. _spacingDiff is an extra offset eased toward zero.
	/// </summary>
	private float _currentSpacing;
	private float _previousSpacing;
	private float _spacingDiff;
	
	/// <summary>
	/// SmoothDamp velocity and smoothing time for easing _spacingDiff; translation mode sets the
	/// time to 0 so the layout snaps.
	/// </summary>
	private float _shrinkVelocity;
	private float _shrinkTime;
	
	private void Start()
	{
		// Clicks inside this rectangle, which covers the skip button area, are not taken as
		// advance clicks.
		_skipDialogRect = new Rect (774, 688, 230, 60);

		_queue = new Queue<DialogBox>();
		_dialogBoxes = new List<DialogBox>();

		_shrinkVelocity = 0.5f;
		_shrinkTime = 0.6f;

		// Full free space with no boxes shown; Update restores this value whenever both the queue
		// and the list are empty.
		_currentSpacing = _previousSpacing = bounds.height - bounds.y - offset;
		
		isReady = true;
		isEmpty = true;

		if (TranslationController.GetInstance().inTranslation) 
		{
 			_shrinkVelocity = 10.0f;
			_shrinkTime = 0.0f;
		}
	}

	private void Update()
	{
		UpdateDialogBoxes();
	}

	/// <summary>
	/// Unpauses and drops the visible boxes but keeps the queue, so the next Update can bring in
	/// the next queued box.
	/// </summary>
	public void Skip()
	{
		_isPaused = false;
		_dialogBoxes = new List<DialogBox>();
	}

	/// <summary>
	/// Runs once per frame unless paused. It builds a new list of the boxes that are not done, and
	/// a box is only done after fading out to alpha 0. At most one box is dequeued per frame.
	/// </summary>
	private void UpdateDialogBoxes()
	{
		if (_isPaused) {
			return;
		}
		
		List<DialogBox> tempDialogBoxes = new List<DialogBox>();
		
		for (int i = 0; i < _dialogBoxes.Count; ++i)
		{
			_dialogBoxes[i].ttl -= Time.deltaTime;
			
			// An expired, settled box starts fading out and the method returns at once, so later
			// boxes are not ticked, nothing is removed and nothing is dequeued on that frame.
			if (_dialogBoxes[i].ttl <= 0 && !_dialogBoxes[i].isFading && !_dialogBoxes[i].isDone)
			{
				_dialogBoxes[i].FadeOut();
								
				if (TranslationController.GetInstance().inTranslation) 
				{
					_isPaused = true;
				}

				return;
			}

			if (TranslationController.GetInstance().inTranslation) 
			{
				// In translation mode the alpha snaps to 1 or 0 according to fadeDirection, so
				// every fade ends within the frame.
				_dialogBoxes[i].color = new Color(_dialogBoxes[i].color.r, _dialogBoxes[i].color.g, _dialogBoxes[i].color.b, (_dialogBoxes[i].fadeDirection == 1) ? 1.0f : 0.0f);
			}

			if (_dialogBoxes[i].isFading)
			{
				float alpha = _dialogBoxes[i].color.a;
				// Example: with fadingSpeed 0.9 and a 0.02 s frame, alpha rises by 0.018 per
				// frame, so a fade-in takes about 1.1 s. The click speed of 13 shortens that to
				// under 0.1 s.
				alpha += _dialogBoxes[i].fadeDirection * Time.deltaTime * _dialogBoxes[i].fadingSpeed;
				alpha = Mathf.Clamp01(alpha);
				_dialogBoxes[i].color = new Color(_dialogBoxes[i].color.r, _dialogBoxes[i].color.g, _dialogBoxes[i].color.b, alpha);
				
				if (_dialogBoxes[i].fadeDirection == -1 && _dialogBoxes[i].color.a <= 0.0f)
				{
					_dialogBoxes[i].isFading = false;
					_dialogBoxes[i].isDone = true;
				}
				else if (_dialogBoxes[i].fadeDirection == 1 && _dialogBoxes[i].color.a >= 1.0f)
				{
					_dialogBoxes[i].isFading = false;
				}
			}
			
			if (!_dialogBoxes[i].isDone)
			{
				tempDialogBoxes.Add(_dialogBoxes[i]);
			}
			else
			{
				// The height of a removed box is added to the offset, so the remaining boxes start
				// where they were drawn and then ease into place.
				_spacingDiff += _dialogBoxes[i].currentRect.height;
			}
		}
		
		_dialogBoxes = tempDialogBoxes;

		if (_queue.Count == 0 && _dialogBoxes.Count == 0)
		{
			_currentSpacing = _previousSpacing = bounds.height - bounds.y - offset;

			isEmpty = true;
			isReady = true;		

			_isIndented = false;
			_isFirstDialog = true;
		}
		else if (_dialogBoxes.Count > 0)
		{
			isEmpty = false;
			// The caller may queue more once the newest box has at most 4 s left or the player has
			// just clicked.
			isReady = (_dialogBoxes[_dialogBoxes.Count - 1].ttl <= 4.0f || _showNext) ? true : false;	
			_showNext = false;
		}
		
		// One box at a time in translation mode, so each line can be edited and confirmed on its
		// own.
		int maxDialogBoxes = TranslationController.GetInstance().inTranslation ? 1 : 2;

		if (_dialogBoxes.Count < maxDialogBoxes && _queue.Count > 0)
		{
			DialogBox db = _queue.Dequeue();
		
			if (_dialogBoxes.Count - 1 >= 0)
			{
				// Chains display times. Example: if the last shown box has 5 s left and the new
				// one has 6 s, the new one gets 11 s and expires about 6 s after its predecessor.
				db.ttl += _dialogBoxes[_dialogBoxes.Count - 1].ttl;
			}
			
			_dialogBoxes.Add(db);
		}
	}

	/// <summary>
	/// Leaves _isPaused and the spacing fields alone; the next Update resets the spacing, because
	/// both collections are then empty.
	/// </summary>
	public void ClearDialogBoxes()
	{
		_dialogBoxes = new List<DialogBox>();
		_queue = new Queue<DialogBox>();
		showSkipButton = false;
	}

	/// <summary>
	/// Must be run through StartCoroutine. The box may be enqueued only after the translation store
	/// has been updated, which can take several frames. The avatar code selects the styles: codes B
	/// to N index avatars 1 to 6, so the array needs seven entries to cover N. A, J and unknown
	/// codes show no avatar.
	/// </summary>
	public IEnumerator AddDialogBox(string avatar, string text) 
	{
		if (skipAllPressed) 
			yield break;

		DialogBox db = (DialogBox)ScriptableObject.CreateInstance("DialogBox");
		db.isIndented = _isIndented;
		// The flip happens even if the coroutine is later cut short, so indentation follows calls
		// rather than shown boxes.
		_isIndented = !_isIndented;

		switch (avatar) 
		{
		case "A":
			db.dialogBoxStyle = "customDialogBoxA";
			db.dialogLabelStyle = "customDialogLabelA";
			db.dialogImageStyle = "customDialogImage";
			break;
		case "B":
			db.avatar = avatars[1];
			db.dialogBoxStyle = "customDialogBoxB";
			db.dialogLabelStyle = "customDialogLabelB";
			db.dialogImageStyle = "customDialogImage";
			break;
		case "C":
			db.avatar = avatars[2];
			db.dialogBoxStyle = "customDialogBoxC";
			db.dialogLabelStyle = "customDialogLabelC";
			db.dialogImageStyle = "customDialogImage";
			break;
		case "D":
			db.avatar = avatars[3];
			db.dialogBoxStyle = "customDialogBoxD";
			db.dialogLabelStyle = "customDialogLabelD";
			db.dialogImageStyle = "customDialogImage";
			break;
		case "E":
			db.avatar = avatars[4];
			db.dialogBoxStyle = "customDialogBoxE";
			db.dialogLabelStyle = "customDialogLabelE";
			db.dialogImageStyle = "customDialogImage";
			break;
		case "I":
			db.avatar = avatars[5];
			db.dialogBoxStyle = "customDialogBoxI";
			db.dialogLabelStyle = "customDialogLabelI";
			db.dialogImageStyle = "customDialogImage";
			break;
		case "N":
			db.avatar = avatars[6];
			db.dialogBoxStyle = "customDialogBoxN";
			db.dialogLabelStyle = "customDialogLabelN";
			db.dialogImageStyle = "customDialogImage";
			break;
		case "J":
			db.dialogBoxStyle = "customDialogBoxJ";
			db.dialogLabelStyle = "customDialogLabelJ";
			db.dialogImageStyle = "customDialogImage";
			break;				
		default:
			db.dialogBoxStyle = "customDialogBox";
			db.dialogLabelStyle = "customDialogLabel";
			db.dialogImageStyle = "customDialogImage";
			break;
		}

		// The id is hashed from the full text including any prefix before "_$_", so identical
		// visible text with different prefixes gets separate translation entries.
		db.id = Utils.Hash(text);
		
		// Keeps only the part after the last "_$_": "x_$_Hello" becomes "Hello".
		int i = text.LastIndexOf("_$_");
		
		if (i != -1) {
			text = text.Substring(i + 3);
		}
		
		db.text = text;
		// Display time scales with length and is clamped to 6 to 30 s. Example: with timeFactor
		// 0.1, 40 characters give 4 s, which is raised to 6, and 400 characters give 40 s, which
		// is capped at 30.
		db.ttl = db.text.Length * timeFactor;
		db.FadeIn();
		
		if (db.ttl < 6.0f)
		{
			db.ttl = 6.0f;
		}
		else if (db.ttl > 30.0f)
		{
			db.ttl = 30.0f;
		}
			
		// When no translation is stored, one is registered from an existing entry's text or the
		// source text. The read that follows depends on an entry existing afterwards.
		if (!TranslationController.GetInstance().TranslationExists(db.id))
		{
			TranslationEntry tre = TranslationController.GetInstance().GetTranslationEntry(db.id);
		
			if (tre != null) {
				yield return StartCoroutine(TranslationController.GetInstance().AddTranslation(db.id, tre.translatedText));
			}
			else {
				yield return StartCoroutine(TranslationController.GetInstance().AddTranslation(db.id, db.text));
			}
		}
		
		db.text = TranslationController.GetInstance().GetTranslationEntry(db.id).translatedText;
			
		if (TranslationController.GetInstance().inTranslation)
		{
			db.isEditable = true;
			// With ttl 0, the box fades out on the first frame after it finishes fading in, which
			// pauses the controller until Confirm or Skip.
			db.ttl = 0;
		}

		db.text = ExchangePlaceholders(db.text);

		_queue.Enqueue(db);

		isEmpty = false;
	}
	
	/// <summary>
	/// Looks up a UI string by the hash of its source text and falls back to the source text when
	/// the store is not loaded or has no entry.
	/// </summary>
	private string GetTranslation(string id) {
		string retStr = id;
		
		TranslationController transController = TranslationController.GetInstance();
		
		if (transController.isLoaded) {
			TranslationEntry temp = transController.GetTranslationEntry(Utils.Hash(id));
			
			if(temp) {
				retStr = temp.translatedText;
			}
		}
		else {
			Debug.Log("Error: TranslationController.GetInstance().isLoaded returned false");
		}
		
		return retStr;
	}
	
	private string ExchangePlaceholders(string text) 
	{
		// Skipped in translation mode so the editable text keeps the placeholder and saved
		// translations stay generic.
		if (TranslationController.GetInstance().inTranslation) 
			return text;
		
		text = text.Replace("_PLAYERNAME_", (Settings.GetInstance().ActivePlayerProfile.Gender == PLAYER_GENDER.MALE ? maleName : femaleName));
		
		return text;
	}

	private Rect _skipDialogRect;
	
	private void OnGUI()
	{
		Event e = Event.current;
		
		// A left mouse-down outside the skip area advances the dialog. The GUI event is consumed
		// whenever boxes are shown and the controller is not paused, even if the click is ignored.
		if (e.button == 0 && e.type == EventType.MouseDown && !_skipDialogRect.Contains(e.mousePosition))
		{
			if (_dialogBoxes.Count > 0 && !_isPaused)
			{
				if (!_isFirstDialog || _dialogBoxes[0].color.a >= 1.0f)
				{
					if (_dialogBoxes.Count > 1) 
					{
						// The second box's ttl included the first box's remaining time, so that
						// amount is removed. Example: with 3 s left on the first and 9 s on the
						// second, the second drops to 6 s.
						_dialogBoxes[1].ttl -= _dialogBoxes[0].ttl;
					}

					// A box that is settled or still fading in is expired and fast-faded. A box
					// that is already fading out is left at its current speed.
					if (!_dialogBoxes[0].isFading)
					{
						_dialogBoxes[0].ttl = 0;
						_dialogBoxes[0].fadingSpeed = 13.0f;
					}
					else if (_dialogBoxes[0].fadeDirection == 1)
					{
						_dialogBoxes[0].ttl = 0;
						_dialogBoxes[0].fadingSpeed = 13.0f;
					}

					_showNext = true;
					_isFirstDialog = false;
				}

				e.Use();
			}
		}
		
		_tempDialogBoxes = _dialogBoxes;
		
		GUI.skin = guiSkin;
		
		GUIStyle customEditableDialogBox = GUI.skin.GetStyle("customEditableDialogBox");
		
		if (showSkipButton) 
		{
			// The default label is translated through GetTranslation; a non-empty skipButtonName
			// overrides it.
			string buttonName = skipButtonName == string.Empty ? GetTranslation("Skip Dialog") : skipButtonName;

			if (Components.Button(new Rect(825.0f, 688.0f, 180.0f, 60.0f), buttonName, "button")) {
				skipAllPressed = true;
				// Swapping in an empty list hides all boxes for the rest of this call. The
				// write-back at the end then clears _dialogBoxes.
				_tempDialogBoxes = new List<DialogBox>();
				_queue = new Queue<DialogBox>();
			}
		}
		
		if (TranslationController.GetInstance().inTranslation && _tempDialogBoxes.Count > 0)
		{
			// Shows the first box's original text with its last editor and edit time. Confirm
			// records the current translator as the source and resumes; Skip only resumes.
			TranslationEntry te = TranslationController.GetInstance().GetTranslationEntry(_tempDialogBoxes[ 0 ].id);
			string txt = te.originalText + "\r\n\r\n [Last modified by " + te.source + " on " + te.dateTime.ToString("ddd dd MMM h:mm tt yyyy", CultureInfo.InvariantCulture) + "]";
			
			GUILayout.Space(10);
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(10);
			GUILayout.Label(txt, "customLabel", GUILayout.MaxWidth(1004));
			GUILayout.EndHorizontal();
			
			GUILayout.Space(10);

			GUILayout.BeginHorizontal();
			
			GUILayout.Space(10);
			
			if (GUILayout.Button("Confirm", GUILayout.Height(40), GUILayout.Width(75)))
			{
				te.source = TranslationController.GetInstance().translator;
				_isPaused = false;
			}
			
			GUILayout.Space(10);
			
			if (GUILayout.Button("Skip", GUILayout.Height(40), GUILayout.Width(75)))
			{
				_isPaused = false;
			}
			
			GUILayout.Space(10);
			
			if (GUILayout.Button("Save", GUILayout.Height(40), GUILayout.Width(75)))
			{
				StartCoroutine(TranslationController.GetInstance().SaveDictionary());
			}
					
			GUILayout.EndHorizontal();
		}
		
		// OnGUI runs for several events per frame, so the easing advances on each event rather
		// than once a frame.
		_spacingDiff = Mathf.SmoothDamp(_spacingDiff, 0.0f, ref _shrinkVelocity, _shrinkTime);
		
		GUILayout.BeginArea(bounds);
		
		GUILayout.Space(_previousSpacing + _spacingDiff);
		
		GUILayout.BeginVertical();

		// Box heights are only valid from GetLastRect during Repaint. Free space is therefore
		// recomputed in the other passes, using the heights stored at the last Repaint.
		if (Event.current.type != EventType.Repaint)
		{
			_currentSpacing = bounds.height - offset;
		}
		
		for (int i = 0; i < _tempDialogBoxes.Count; ++i)
		{
			GUI.color = _tempDialogBoxes[i].color;

			if (TranslationController.GetInstance().inTranslation) 
			{
				GUI.color = new Color(_tempDialogBoxes[i].color.r, _tempDialogBoxes[i].color.g, _tempDialogBoxes[i].color.b, 0.2f);
			}

			GUIStyle dialogImageStyle = GUI.skin.GetStyle(_tempDialogBoxes[i].dialogImageStyle);
			GUIStyle dialogTextLabelStyle = GUI.skin.GetStyle(_tempDialogBoxes[i].dialogLabelStyle);
			GUIStyle dialogBoxStyle = GUI.skin.GetStyle(_tempDialogBoxes[i].dialogBoxStyle);
			
			GUILayout.BeginHorizontal();
			
			// Style J is never indented and uses a fixed 1004-pixel width; the others lose 50
			// pixels for the indent.
			if (_tempDialogBoxes[i].isIndented && _tempDialogBoxes[i].dialogLabelStyle != "customDialogLabelJ")
			{
				GUILayout.Space(50);
			}
			
			float boxWidth = (_tempDialogBoxes[i].dialogLabelStyle != "customDialogLabelJ") ? (bounds.width - 50) : 1004;
			
			GUILayout.BeginHorizontal(dialogBoxStyle, GUILayout.Width(boxWidth));
			GUILayout.BeginHorizontal(GUI.skin.GetStyle("customDialogSpacer"), GUILayout.MinHeight(80));
		
			
			if (TranslationController.GetInstance().inTranslation) 
			{
				GUI.color = new Color(1,1,1,1);
			}
			
			if (_tempDialogBoxes[i].avatar != null)
			{
				GUILayout.Box(_tempDialogBoxes[i].avatar,  dialogImageStyle, GUILayout.Width(100), GUILayout.Height(80));
			}
			
			if (!_tempDialogBoxes[i].isEditable)
			{
				
				Rect rN = GUILayoutUtility.GetRect(new GUIContent(_tempDialogBoxes[i].text), dialogTextLabelStyle);
				// Text rects are at least 80 pixels tall, matching the spacer's minimum height and
				// the avatar box.
				if(rN.height < 80) {
					rN.height = 80;
				}
				Components.Label(rN, _tempDialogBoxes[i].text, dialogTextLabelStyle, true, false);
			}
			else
			{
				Rect rN = GUILayoutUtility.GetRect(new GUIContent(_tempDialogBoxes[i].text), customEditableDialogBox);
				
				if(rN.height < 80) {
					rN.height = 80;
				}
				
				_tempDialogBoxes[i].text = GUI.TextArea(rN, _tempDialogBoxes[i].text, customEditableDialogBox);

				// Edits are pushed to the translation store only when the text differs from the
				// stored translation, so unchanged frames make no update.
				if (TranslationController.GetInstance().GetTranslationEntry(_tempDialogBoxes[i].id).translatedText != _tempDialogBoxes[i].text)
				{
					TranslationController.GetInstance().UpdateTranslation(_tempDialogBoxes[i].id, _tempDialogBoxes[i].text);
				}
			}
			
			GUILayout.EndHorizontal();
			GUILayout.EndHorizontal();
			GUILayout.EndHorizontal();
			
			if (Event.current.type == EventType.Repaint)
			{
				_tempDialogBoxes[i].currentRect = GUILayoutUtility.GetLastRect();
			}
			
			if (Event.current.type != EventType.Repaint)
			{
				_currentSpacing -= _tempDialogBoxes[i].currentRect.height;
			}
		}
		
		if (Event.current.type != EventType.Repaint)
		{
			// Spacing is only adjusted when free space shrinks or is still at its initial value.
			// The difference goes into the offset so the visible position is unchanged and then
			// eases. Example: previous 400 and current 300 give an offset of +100; the space stays
			// 400 and eases to 300.
			if (_currentSpacing < _previousSpacing || _previousSpacing == (bounds.height - bounds.y - offset) )
			{
				_spacingDiff += _previousSpacing - _currentSpacing;
				_previousSpacing = _currentSpacing;
			}
		}
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		
		_dialogBoxes = _tempDialogBoxes;
	}
}
