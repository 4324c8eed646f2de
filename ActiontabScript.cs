/// <summary>
/// Holds the actions of the current scene. Slot i of items, met and metdone belongs to one action,
/// and only the first count slots are live.
/// </summary>
[System.Serializable]
public class ActiontabScript : UnityEngine.MonoBehaviour
{

	public GLScript GL ;
	public  int count = 0;
	
	// This script containts all the actions that are possible in the current situation
	// This script has a counterpart: GameFlow.js
	public int[]  items = new  int[1000];
	public bool[] met = new  bool[1000];	// i is the item at index items[i] of the actiontab and met[i] indicates whether the conditions have been met
	public bool[] metdone = new  bool[1000];  // indicates whether it has already been triggered in case of a DoOnce

	public int lastClickTime = 0;  // This is in milliseconds

	public float lastTimerTime = 0;

	public  virtual  void  registerAClick (){  // This function registers the time of a click to make it posible to execute something after so much time has passed since the last click
		lastClickTime = (int)(UnityEngine.Time.time*1000);
	}
	
	public  virtual  int  conditionmet (){
		bool ok = true;
		
		int i;
		int j;
		bool allconditionsmet = false;
		string conditions = null;
		string conditionchars = null;
		
		float overallTime = 0.0f;
		int returnindex = -1;


if(count>0) {
		for(i=0;i<count;++i)
		{
			
			// Each action has ten fields in gameFlowItems, so an action with index 7 uses entries
			// 70 to 79. Field 1 holds the trigger type.
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"CaveCodeOK")) {
				allconditionsmet = true;
				// Only the first four characters of field 2 count. Every character of field 3 must
				// appear among them, and an empty field 3 always passes.
				conditions = GL.gfs(items[i],2).Substring(0,4);
				conditionchars = GL.gfs(items[i],3);
				for(j=0;j<conditionchars.Length;++j) {
					if(conditions.IndexOf(conditionchars.Substring(j,1))==-1)
						allconditionsmet = false;
				}
				if(allconditionsmet && !metdone[i]) {
					met[i] = true;
					metdone[i] = true;
				}	
			}

			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"Visible")) {
				allconditionsmet = true;
				for(j=2;j<10;++j) //Check if al visibility conditions have been met
				{
					// Empty fields from 2 to 9 are skipped, so an action with no names listed
					// counts as met.
					if(!object.Equals(GL.gameFlowItems[items[i]*10+j], "")) {
						if(((GOScript)GL.Items.GOs[GL.Items.GetItemindex(GL.gfs(items[i],j))].GetComponent(typeof(GOScript))).visible == false)	
							allconditionsmet = false;
					}
				}
				if(allconditionsmet && !metdone[i]) {
					met[i] = true;
					metdone[i] = true;
				}
			}


			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"Inventory")) {
				allconditionsmet = true;
				for(j=2;j<10;++j) //Check if al visibility conditions have been met
				{
					if(!object.Equals(GL.gameFlowItems[items[i]*10+j], "")) {
						// Inventory slots are looked up under the name with the "ib " prefix
						// added.
						if(((GOScript)GL.MenuItems.GOs[GL.MenuItems.GetItemindex("ib "+GL.gfs(items[i],j))].GetComponent(typeof(GOScript))).visible == false)	
							allconditionsmet = false;
					}
				}
				if(allconditionsmet && !metdone[i]) {
					met[i] = true;
					metdone[i] = true;
				}
			}
	

		}
}

if(count>0) {
		// The action that ends a dialog is different from the rest. This can be fixed by adding the ReturnValue gameflow method.
		for(i=0;i<count;++i) 
		{
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"ReturnValue")) {
				allconditionsmet = object.Equals(GL.gameFlowItems[items[i]*10+2],GLScript.returnValue);
				if(allconditionsmet && !metdone[i]) {
					met[i] = true;
					metdone[i] = true;
				}
			}
		}
}

		overallTime = UnityEngine.Time.time;

if(count>0) {
		// Some gameflow events are time related... met these.
		for(i=0;i<count;++i) 
		{
			// Time based triggering
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"NoAction")) {
				// This fires only after at least one click has been registered. Registering a new
				// click restarts the idle count, so without DoOnce it fires again after each idle
				// period.
				allconditionsmet = (lastClickTime!=0) && ((overallTime*1000 - lastClickTime) > System.Int32.Parse(GL.gfs(items[i],2)));
				if(allconditionsmet && !metdone[i]){
					met[i] = true;
                    registerAClick();
					if(object.Equals(GL.gameFlowItems[items[i]*10+3], "DoOnce"))
						metdone[i] = true;
				}
			}
			
			
			// Gameflow based timer 
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"Timer")) {
				// This fires only in the call where the elapsed time first passes the limit. With
				// a limit of 2000 ms and a timer started at 10.0 s, it fires in the first call
				// after 12.0 s whose previous call came at or before 12.0 s.
				allconditionsmet = GL.gameflowTimer != 0 && ((overallTime-GL.gameflowTimer)*1000 > System.Int32.Parse(GL.gfs(items[i],2))) && ((lastTimerTime-GL.gameflowTimer)*1000 <= System.Int32.Parse(GL.gfs(items[i],2)));
				if(allconditionsmet && !metdone[i])
					met[i] = true;
			}
		}
}

		// This must come after the timer checks, which compare against the time of the previous
		// call.
		lastTimerTime = overallTime;

		// Aggregating all this information into one return variable
    	returnindex = -1;
if(count>0) {
    	for(i=0;i<count;++i)
    	{
			// Only the first met action in slot order is returned and cleared. Any other met
			// actions stay set for later calls. The result is -1 when none is met.
			if(met[i]==ok && returnindex==-1) {
				returnindex = items[i];
				met[i] = false;
			}
		}
}

    	return returnindex;
	}
	
	public  virtual  void  HOGDone (){
if(count>0) {
		for(int i=0;i<count;++i) 
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"HOGDone")) {
				met[i] = true;
				metdone[i] = true;
			}
}
			
	}
	
	public  virtual  void  hit ( string itemname  ){
if(count>0) {
		for(int i=0;i<count;++i) 
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"ClickOnto") && GL.gfs(items[i],2) == itemname) {
				met[i] = true;
				metdone[i] = true;
			}
}
			
	}

	public  virtual  void hintPressed() {
if(count>0) {
		for(int i=0;i<count;++i)
            	if(object.Equals(GL.gameFlowItems[items[i]*10+1],"HintPressed")) {
                // metdone is left unset here, unlike the other triggers.
                met[i] = true;
            }
}
	}
	
	public  virtual  void  inventoryDraggedOver ( string inventoryname ,  string itemname  ){
if(count>0) {
		for(int i=0;i<count;++i) 
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"InventoryDraggedOver") && GL.gfs(items[i],2) == inventoryname && GL.gfs(items[i],3) == itemname) {
				met[i] = true;
				metdone[i] = true;
			}
}
			
	}
	
	public  virtual  void  inventoryDraggedUnsuccessfully ( string inventoryname  ){
if(count>0) {
		for(int i=0;i<count;++i) 
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"InventoryDraggedUnsuccessfully") && ("ib "+GL.gfs(items[i],2)) == inventoryname) {
				met[i] = true;
				metdone[i] = true;
			}
}
			
	}
	
	public  virtual  void  clickedUnsuccessfully ( string itemname  ){
if(count>0) {
		for(int i=0;i<count;++i)
			if(GL.gfs(items[i],1) == "ClickedUnsuccessfully")
				if(GL.gfs(items[i],2)==""
				   || (GL.gfs(items[i],2)!="" && GL.gfs(items[i],2)==itemname)) {
					met[i] = true;
					metdone[i] = true;
				}
}
	}
	
	public  virtual  void  found ( string itemname  ){
if(count>0) {
		for(int i=0;i<count;++i)
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"FoundItem") && object.Equals(GL.gameFlowItems[items[i]*10+2],itemname)) {
				met[i] = true;
				metdone[i] = true;
			}
}
	}

	public virtual void doButtons(UnityEngine.GUISkin skin){
		for(int i=0;i<count;++i)
			if(object.Equals(GL.gameFlowItems[items[i]*10+1],"ButtonPressed")) {
			UnityEngine.GUI.skin = skin;
			// Fields 2 to 5 give x, y, width and height, and field 6 holds the translation key.
			// Each has to parse as an integer, or Parse throws.
			if(Components.Button(new UnityEngine.Rect(System.Int32.Parse(GL.gfs(items[i],2)),System.Int32.Parse(GL.gfs(items[i],3)),System.Int32.Parse(GL.gfs(items[i],4)),System.Int32.Parse(GL.gfs(items[i],5))),GL.GetTranslation(GL.gfs(items[i],6))))
					{
							met[i] = true;
							metdone[i] = true;
					}
			}
			
	}	
	
	public  virtual  void  add ( int index  ){
		// When all 1000 slots are full, the index is dropped and only logged.
		if(count<items.Length){
			items[count] = index;
			met[count] = false;
			metdone[count] = false;
			count++;
		}else UnityEngine.Debug.Log("Error while adding an index to the actiontab: items full");
	}
	
	public  virtual  void  clear (){
		// This only resets the count. Old slots are reinitialised by add when they are reused.
		count = 0;
	}
	
	public  virtual  void  initialize ( GLScript GLScriptpointer  ){
		GL = GLScriptpointer;
		
	}
	
	public  virtual  void  Main (){
	}

}
