/* This script provides a list of functions that create and design custom GUI controls.
 * If we decide to change the style, we can simply change the code below and not look through all our GUI code.
 */
using UnityEngine;

public class Components
{
	/// <summary>
	/// This is shared by every table of this kind, so two such tables drawn at once scroll
	/// together.
	/// </summary>
	static Vector2 _tScrollPosition = new Vector2();	//Table scroll position
	static Vector2 _ptScrollPosition = new Vector2();	//Picture table scroll position
	static Vector2 _lbScrollPosition = new Vector2();	//Language bar scroll position

	//Called to draw a white box
	public static void Box(Rect boxRectangle, string text)
	{
		GUIStyle boxStyle = GUI.skin.GetStyle("box"); //Retrieve the reference to the default box style
		// This is the same reference as the skin's box style. The background change below alters
		// the shared style and must be restored.
		GUIStyle labelStyle = boxStyle; //default box style has a background which is white
		Texture2D baseTexture = labelStyle.normal.background; //store that background for future
		//Set up white box
		GUI.Box(boxRectangle, string.Empty);
		//To calculate position and size of the text inside the box
		Vector2 labelSize = labelStyle.CalcSize(new GUIContent(text));
		// The label is centred across and placed at the top padding. A 200 wide box at x 0 with a
		// 60 wide label puts it at x 70 plus the offset.
		Rect labelRectangle = new Rect(boxRectangle.x + (boxRectangle.width / 2) - (labelSize.x / 2) + labelStyle.contentOffset.x, boxRectangle.y + labelStyle.contentOffset.y + boxStyle.padding.top, labelSize.x, labelSize.y);
		//Make label background transparent
		labelStyle.normal.background = null;
		//Draw text outline on, without shadow
		Components.Label(labelRectangle, text, labelStyle, true, false);
		//Restore label background
		labelStyle.normal.background = baseTexture;
	}

	//Called to draw simple text(not button text)
	public static void Label(Rect textRectangle, string text, GUIStyle guiStyle, bool hasOutline, bool hasShadow)
	{
		Color storageTextColor = guiStyle.normal.textColor;
		//Depending on the parameters, draw current text with outline, shadow, both
		if (hasOutline)
		{
			DrawOutline(textRectangle, text, guiStyle);
		}
		if (hasShadow)
		{
			DrawShadow(textRectangle, text, guiStyle, 4);
		}
		// Outline and shadow overwrite normal.textColor on the shared style. Restoring it draws
		// the main text in its own colour.
		guiStyle.normal.textColor = storageTextColor;
		// Drawn last so the text sits on top of its outline and shadow.
		GUI.Label(textRectangle, text, guiStyle);
	}

	//Draw text outline
	static void DrawOutline(Rect textRectangle, string text, GUIStyle guiStyle)
	{
		Color textColor = guiStyle.hover.textColor; //Take hover text color as baseline
		// This colour stays on the shared style until Label restores it.
		guiStyle.normal.textColor = textColor;
		//Draw left border
		textRectangle.x --;
		// Four copies, offset one pixel left, right, up and down, form the outline. The rectangle
		// is a value copy, so the caller's is unchanged.
		GUI.Label(textRectangle, text, guiStyle);
		//Draw right border
		textRectangle.x += 2;
		GUI.Label(textRectangle, text, guiStyle);
		textRectangle.x--;
		//Draw top border
		textRectangle.y--;
		GUI.Label(textRectangle, text, guiStyle);
		//Draw bottom border
		textRectangle.y += 2;
		GUI.Label(textRectangle, text, guiStyle);
		textRectangle.y--;
	}

	//Draw text shadow
	static void DrawShadow(Rect textRectangle, string text, GUIStyle guiStyle, int shadowDepth)
	{
		textRectangle.x += shadowDepth;
		textRectangle.y += shadowDepth;
		// With depth 4 the copies land at offsets 3, 2, 1 and 0 with alpha 0.4, 0.3, 0.2 and 0.1,
		// darker farther out.
		for (int i = shadowDepth; i > 0; i--)
		{
			guiStyle.normal.textColor = new Color(0, 0, 0, 0.1f * i); //Make it semi-transparent
			textRectangle.x--;
			textRectangle.y--;
			GUI.Label(textRectangle, text, guiStyle);
		}
	}

	//Draw text outline with default button style
	public static bool Button(Rect buttonRectangle, string text)
	{
		return Button(buttonRectangle, text, "button");
	}

	//Textured button
	public static bool Button(Rect buttonRectangle, string text, string style) 
	{
		GUIStyle buttonStyle = GUI.skin.GetStyle(style);
		GUIStyle labelStyle = buttonStyle;
		Texture2D normalBaseTexture = buttonStyle.normal.background;
		Texture2D hoverBaseTexture = buttonStyle.hover.background;
		Texture2D activeBaseTexture = buttonStyle.active.background;
		// The button is drawn without text and its click result is taken here. The label is then
		// drawn separately with outline and shadow.
		bool result = GUI.Button(buttonRectangle, string.Empty, buttonStyle);
		Vector2 labelSize = labelStyle.CalcSize(new GUIContent(text));
		//Calculate position and size of the text inside the button
		Rect labelRectangle = new Rect(buttonRectangle.x + (buttonRectangle.width / 2) - (labelSize.x / 2) + labelStyle.contentOffset.x, buttonRectangle.y + (buttonRectangle.height / 2) - (labelSize.y / 2) + labelStyle.contentOffset.y, labelSize.x, labelSize.y); 
		//Make button background transparent
		labelStyle.normal.background = null;
		// All three state backgrounds are cleared so the label pass draws only text, not a second
		// button face. They are restored afterwards.
		labelStyle.hover.background = null;
		labelStyle.active.background = null;
		Label(labelRectangle, text, labelStyle, true, true);
		labelStyle.normal.background = normalBaseTexture;
		labelStyle.hover.background = hoverBaseTexture;
		labelStyle.active.background = activeBaseTexture;
		return result;
		
	}

	//Called to draw a normal text box
	public static string TextField(Rect textboxRectangle, string label, string currentValue, int maxLength)
	{
		GUIStyle textFieldStyle = GUI.skin.GetStyle("textField"); //Retrieve the reference to the style
		GUIStyle labelStyle = textFieldStyle;
		Texture2D baseTexture = labelStyle.normal.background;
		currentValue = GUI.TextField(textboxRectangle, currentValue, maxLength);
		//Calculate position and size of the text inside the box
		Vector2 labelSize = labelStyle.CalcSize(new GUIContent(label));
		//Create rectangle for a text
		Rect labelRectangle = new Rect(textboxRectangle.x, textboxRectangle.y - 35, labelSize.x, labelSize.y);
		//Make label background transparent
		labelStyle.normal.background = null;
		// The label sits 35 pixels above the field, so callers must leave that space free.
		Label(labelRectangle, label, labelStyle, true, true);
		labelStyle.normal.background = baseTexture;
		return currentValue;
	}

	//Called to draw a text box with masked instead of plain text
	public static string PasswordField(Rect textboxRectangle, string text, string currentValue, int maxLength)
	{
		GUIStyle textFieldStyle = GUI.skin.GetStyle("textField");
		GUIStyle labelStyle = textFieldStyle;
		Texture2D baseTexture = labelStyle.normal.background;
		// Input is masked with '*'. As in TextField, the label goes 35 pixels above.
		currentValue = GUI.PasswordField(textboxRectangle, currentValue, '*', maxLength);
		Vector2 labelSize = labelStyle.CalcSize(new GUIContent(text));
		//Calculate position and size of the text inside the box
		Rect labelRectangle = new Rect(textboxRectangle.x, textboxRectangle.y - 35, labelSize.x, labelSize.y);
		//Make label background transparent
		labelStyle.normal.background = null;
		Label(labelRectangle, text, labelStyle, true, true);
		labelStyle.normal.background = baseTexture;
		return currentValue;
	}

	//Called to draw a custom slider bar
	public static float Slider(Rect sliderRectangle, string text, float currentValue)
	{
		Event pollEvent = Event.current;
		GUIStyle labelStyle = GUI.skin.GetStyle("customSliderLabel"); //Retrieve the reference to the style
		Vector2 labelSize = labelStyle.CalcSize(new GUIContent(text));
		//Calculate position and size of the text label
		Rect labelRectangle = new Rect(sliderRectangle.x + labelStyle.contentOffset.x, sliderRectangle.y + labelStyle.contentOffset.y, labelSize.x, labelSize.y);
		//Calculate position and size of the slider picture
		Rect slideredRectangle = new Rect(sliderRectangle.x + 10, sliderRectangle.y + 7, sliderRectangle.width - 22, 28);
		//If mouse button is down and mouse is inside the slider
		if (pollEvent.button == 0 && pollEvent.isMouse && sliderRectangle.Contains(pollEvent.mousePosition))
		{
			// Any left-button mouse event inside the outer rectangle, including drags, sets the
			// value. It is the fraction across the inner bar, which is 10 in and 22 narrower. A
			// slider at x 100, width 222, with the mouse at 210 gives 0.5.
			currentValue = (pollEvent.mousePosition.x - slideredRectangle.x) / slideredRectangle.width; //Calculate current slider value based on mouse position
		}
		// Anything below 0.05, including negatives from clicks in the left margin, snaps to 0.
		currentValue = (currentValue < 0.05f) ? 0.0f : currentValue; //Values smaller than 0.05 are considered as 0 
		currentValue = (currentValue > 1.0f) ? 1.0f : currentValue; //Maximum value is 1
		//Calculate the width of the "fill" rectangle based on stored value
		slideredRectangle = new Rect(sliderRectangle.x + 10, sliderRectangle.y + 7, (sliderRectangle.width - 22) * currentValue, 28);
		Label(labelRectangle, text, labelStyle, true, false);
		GUI.Box(sliderRectangle, string.Empty, "customSliderBackground");
		//Don't draw "fill" rectangle when slider value is 0
		if (currentValue >= 0.05f)
		{
			GUI.Box(slideredRectangle, string.Empty, "customSliderForeground");
		}
		return currentValue;
	}
	
	//Called to draw a language bar
	public static int LanguageBar(Rect tableRectangle, Rect pictureRectangle, Language[] languages, int selectedIndex)
	{
		Event pollEvent = Event.current;
		Rect tableSizeRectangle = new Rect(tableRectangle.x, tableRectangle.y, tableRectangle.width, tableRectangle.height);
		// Content is at least as wide as the view, so a few flags never scroll. Each flag takes
		// its width plus 10, so 5 flags 64 wide need 370.
		Rect scrollRectangle = new Rect(0, 0, Mathf.Max(languages.Length * (pictureRectangle.width + 10), tableRectangle.width), pictureRectangle.height); //Scroll area height is the picture height and the width depends on the number of the languages
		_lbScrollPosition = GUI.BeginScrollView(tableSizeRectangle, _lbScrollPosition, scrollRectangle, true, false); //Show horisontal scrollbar and don't show vertical scroll bar
		for (int i = 0; i < languages.Length; i++)
		{
			//Calculate the position of flag (for each flag)
			pictureRectangle.x = i * (pictureRectangle.width + 10);
			pictureRectangle.y = 5;
			//If mouse is inside the flag rectangle and it's left mouse button is pressed
			if (pollEvent.button == 0 && pollEvent.isMouse && pictureRectangle.Contains(pollEvent.mousePosition))
			{
				// Any left-button mouse event over a flag selects it. Mouse positions inside the
				// scroll view are already in scrolled content coordinates.
				selectedIndex = i;
			}
			//Show selected flag as active, others as inactive
			GUI.DrawTexture(pictureRectangle, (selectedIndex == i) ? languages[i].flag.active : languages[i].flag.inactive);
		}
		GUI.EndScrollView();
		return selectedIndex; 
	}
	
	//Called to draw a picture table
	public static int PictureTable(Rect tableRectangle, Rect pictureRectangle, Texture2D[] tableData, int selectedIndex)
	{
		Event pollEvent = Event.current;
		int numberOfColumns = (int)((tableRectangle.width - 16) / pictureRectangle.width); //Number of pictures that fit in one row
		Rect tableSizeRectangle = new Rect(tableRectangle.x, tableRectangle.y, tableRectangle.width, tableRectangle.height);
		// Height allows Length / columns + 1 rows. For example, 7 pictures in 3 columns give 3
		// rows.
		Rect scrollRectangle = new Rect(0, 0, tableRectangle.width - 16, Mathf.Ceil(tableData.Length / numberOfColumns + 1) * pictureRectangle.height);
		// Tested before BeginScrollView, in the caller's coordinates, so clicks outside the
		// visible area cannot pick hidden pictures.
		bool mouseInTable = tableSizeRectangle.Contains(pollEvent.mousePosition); //Calculate if mouse position is contained within the table
		_ptScrollPosition = GUI.BeginScrollView(tableSizeRectangle, _ptScrollPosition, scrollRectangle, false, false);
		for (int i = 0; i < tableData.Length; i++)
		{
			//Calculate x and y coordinates of picture for each row
			pictureRectangle.x = (i % numberOfColumns) * pictureRectangle.width;
			pictureRectangle.y = (i / numberOfColumns) * pictureRectangle.height;
			GUI.DrawTexture(pictureRectangle, tableData[i]);
			//If mouse is inside the table and left mouse button was released
			if (pollEvent.button == 0 && pollEvent.type == EventType.MouseUp && mouseInTable && pictureRectangle.Contains(pollEvent.mousePosition)) //If left mouse click
			{
				selectedIndex = i;
			}
			//If ImageTable row was selected, show special outline texture
			if (i == selectedIndex)
			{
				// The outline overlays the picture just drawn. It is loaded from Resources on
				// every call that draws the selected item.
				GUI.DrawTexture(pictureRectangle, (Texture2D)Resources.Load("Level_Thumbnails/Outline"), ScaleMode.ScaleToFit, true);
			}
		}
		GUI.EndScrollView();
		return selectedIndex;
	}
	
	//Called to draw a custom toggle(checkbox)
	public static bool Toggle(Rect toggleRectangle, string text, bool currentValue)
	{
		GUIStyle toggleStyle = GUI.skin.GetStyle("customToggle");
		GUIStyle labelStyle = toggleStyle;
		Texture2D baseTexture = labelStyle.normal.background; //Store background
		Vector2 labelSize = labelStyle.CalcSize(new GUIContent(text));
		//Calculate position and size of the text
		Rect labelRectangle = new Rect(toggleRectangle.x + labelSize.x, toggleRectangle.y, labelSize.x, labelSize.y);
		// The background is cleared while the label draws, so only text shows. The label starts
		// one label-width to the right of the toggle's x.
		labelStyle.normal.background = null;
		Label(labelRectangle, text, labelStyle, true, false);
		labelStyle.normal.background = baseTexture;
		currentValue = GUI.Toggle(toggleRectangle, currentValue, string.Empty, toggleStyle);
		return currentValue;
	}
	
	//Called to draw a table with current headers and data
	public static int Table(Rect tableRectangle, string[] tableHeaders, string[,] tableData, int selectedIndex)
	{
		Event pollEvent = Event.current;
		GUIStyle rowLabelStyle = GUI.skin.GetStyle("customLabel");
		//Draw headers
		for (int i = 0; i < tableHeaders.Length; i++)
		{
			// Header columns split the width minus 16 for the scrollbar. At width 416 with 4
			// headers, each column is 100 wide and 50 high.
			Label(new Rect(tableRectangle.x + ((tableRectangle.width - 16) / (tableHeaders.Length * 1.0f)) * i, tableRectangle.y, (tableRectangle.width - 16) / (tableHeaders.Length * 1.0f), 50), tableHeaders[i], rowLabelStyle, true, false);
		}
		//Create scroll area
		Rect tableSizeRectangle = new Rect(tableRectangle.x, tableRectangle.y + 50, tableRectangle.width, tableRectangle.height - 50);
		// Each row is 50 high, so 12 rows need 600 of content height.
		Rect scrollRectangle = new Rect(0, 0, tableRectangle.width - 16, tableData.GetLength(0) * 50); //Make its width table width taking scroll bar width into consideration and make its height as the amount of total rows
		// Checked outside the scroll view, so a click above or below the visible rows cannot hit a
		// row scrolled out of sight.
		bool mouseInTable = tableSizeRectangle.Contains(pollEvent.mousePosition);
		_tScrollPosition = GUI.BeginScrollView(tableSizeRectangle, _tScrollPosition, scrollRectangle, false, false); //Don't show any scroll bars for this scroll area
		for (int i = 0; i < tableData.GetLength(0); i++)
		{
			string rowBoxStyle = "customTableRow";
			// Re-fetched for each row so the selected style does not carry into the following
			// rows.
			rowLabelStyle = GUI.skin.GetStyle("customLabel");
			//Check if row is alternated or selected. If it is both alternated and selected, select wins
			if (i % 2 != 0) //if i is odd
			{
				rowBoxStyle = "customTableRowAlternate";
			}
			// This is tested after the odd-row check, so selection overrides the alternate colour.
			if (i == selectedIndex) //If i is selected
			{
				rowBoxStyle = "customTableRowSelected";
				rowLabelStyle = GUI.skin.GetStyle("customLabelSelected");
			}
			Rect rowBoxRectangle = new Rect(0, 50 * i, scrollRectangle.width, 50);
			GUI.Box(rowBoxRectangle, string.Empty, rowBoxStyle); //Draw row background
			// Selection changes only on left-button release inside the row.
			if (pollEvent.button == 0 && pollEvent.type == EventType.MouseUp && mouseInTable && rowBoxRectangle.Contains(pollEvent.mousePosition)) //If left mouse was clicked inside of the row
			{
				selectedIndex = i; //Change selected index
			}
			//Draw labels for current row based on current headers
			for (int n = 0; n < tableData.GetLength(1); n++)
			{
				// Cell widths divide by the header count, so each data column lines up under the
				// header with the same index.
				Label(new Rect((scrollRectangle.width / (tableHeaders.Length*1.0f)) * n, 50 * i, scrollRectangle.width / (tableHeaders.Length*1.0f), 50), tableData[i, n], rowLabelStyle, true, false);
			}
		}
		GUI.EndScrollView();
		return selectedIndex; //Return changed selected index
	}
}
