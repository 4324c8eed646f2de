/*
 * Runs an inventory bar of up to 20 slots, each holding an index into GL.MenuItems.GOs, or -1 when
 * empty. initialize must run first: it links GL, finds the "Inventorybar" object as bar, parks it
 * low and clears all slots. add and remove fill and empty slots, showing or hiding the item
 * objects that bar carries at slot-based heights. up and down move bar between two heights, and
 * update counts timecounter down to lower it again. GetItemlist and SetItemlist turn slot contents
 * into names and back.
 */
using System;
using UnityEngine;
using ULIB;

[Serializable]
public class InventoryScript : MonoBehaviour {

public GLScript GL;
public int count;
public int[] items;

public int ystart;
public int deltay;
public GOScript bar;

public int inventorybarup;
public int inventorybardown;

public int timecounter;
public bool itsup = false;
public bool showInventoryMenu;

public InventoryScript(){
count=20;
// Slots start at 0 here; only initialize marks them empty with -1.
items=new int[count];
}


public virtual void HandleMouseOverBar(Vector2 mousePosition){

// Mirrors y against the screen height before the rectangle test: with a height of 600, a y of 100
// becomes 500.
mousePosition.y=globals.screenheight-mousePosition.y;

// When the display time is nearly over (1 to 19 updates left), hovering over bar resets the
// counter to 20 rather than the full 150.
if(GL.MenuItems.PointInRect(mousePosition, bar.getBoundingrect(), 0)
&& timecounter>0 && timecounter<20)
{      timecounter=20;
}

}



public virtual void update(){

if(timecounter>0){

 // During a drag the counter is held at 150, so bar cannot drop until the drag ends.
 if(GL.MenuItems.dragging){timecounter=150; return;}
      

	timecounter--;
	// After up() the bar drops once 150 calls have counted the timer down to 0, and only if it is
	// still up.
	if(timecounter==0 && itsup)
      {  down();
      }
}}

public virtual void toggleMenu(){ showInventoryMenu = !showInventoryMenu;}

public virtual void showMenu(GUISkin skin)
{  
   bool icon=true;//matches the "inventoryicon" boolean variable in the GOScript.
   
   if(showInventoryMenu){
  GUI.skin = skin;
  int j=0; //counter for menu - item position
  bool hasitem;
  bool containsit;
  
 
  // Only inventory-icon objects get a toggle, and j counts just those, so toggles stack 30 units
  // apart without gaps: the third one sits at y 80.
  for(int i=0;i<GL.MenuItems.GOs.Length;i++)
   if(GL.MenuItems.GOs[i].GetComponent<GOScript>().inventoryicon==icon){

	hasitem=GL.MenuItems.GOs[i].GetComponent<GOScript>().visible;
        containsit=Components.Toggle(new Rect(5,20+30*j,50,37), GL.MenuItems.GOs[i].name, hasitem);
        
        // hasitem is read from the item's visibility, so flipping a toggle away from it adds or
        // removes that item.
        if(hasitem!=containsit){
		if(!containsit){ remove(i); }else{add(i);}
        }
      	j++;
   }
  }
}



//Makes the slider visible
public virtual void up()
{
   // The itsup guard keeps repeated calls from restarting the display time, replaying the sound or
   // swapping the buttons again.
   if(!itsup)
   {    Vector3 dest=bar.position;
        dest.y=inventorybarup;
        bar.targetposition=dest;
        timecounter=150;//displaytime
        itsup=true;
        bar.playsound("custom2");
        
        GL.MenuItems.GOs[GL.MenuItems.GetItemindex("inventory")].GetComponent<GOScript>().setVisible(false);//toolbarup
        GL.MenuItems.GOs[GL.MenuItems.GetItemindex("inventory selected")].GetComponent<GOScript>().setVisible(true);//toolbardown
   }
}



//Return slider to the main position if it is up
public virtual void down()
{
   if(itsup)
   {
        Vector3 dest=bar.position;
        dest.y=inventorybardown;
        bar.targetposition=dest;
        itsup=false;
        bar.playsound("custom3");
        
        
        GL.MenuItems.GOs[GL.MenuItems.GetItemindex("inventory")].GetComponent<GOScript>().setVisible(true);//toolbarup
        GL.MenuItems.GOs[GL.MenuItems.GetItemindex("inventory selected")].GetComponent<GOScript>().setVisible(false);//toolbardown
   }
}



//sets the inventory at the start position, without moving animation
public virtual void downAtOnce()
{
        // Unlike down, this skips the itsup check and places bar directly. The buttons are swapped
        // back only while "inventory selected" is showing.
        Vector3 dest=bar.position;
        dest.y=inventorybardown;
        bar.setPosition(dest);
        itsup=false;
          
        if(GL.MenuItems.GOs[GL.MenuItems.GetItemindex("inventory selected")].GetComponent<GOScript>().visible){
        	GL.MenuItems.GOs[GL.MenuItems.GetItemindex("inventory")].GetComponent<GOScript>().setVisible(true);//toolbarup
        	GL.MenuItems.GOs[GL.MenuItems.GetItemindex("inventory selected")].GetComponent<GOScript>().setVisible(false);//toolbardown
        }
}



public virtual int itemscount(){
       
	int numberofitems=0;
        
        // GetItemlist sizes its array with this count of non-empty slots.
        for(int i=0; i<count; i++)
                if(items[i]>-1) numberofitems++;

        Debug.Log("itemscount returning "+numberofitems);
       return numberofitems;

    }



public virtual string[] GetItemlist(){
       
        string[] answer=new string[itemscount()];
        int j=0;
        string temp=string.Empty;
        
        // Names come out in slot order, which SetItemlist restores because it refills from slot 0.
        for(int i=0; i<count; i++)
                if(items[i]>-1)
                        {
                        answer[j]=GL.MenuItems.GOs[items[i]].name;
                         temp+=answer[j]+"; ";
                         j++;
                        }
        
        Debug.Log("GetItemlist returning "+temp);

        return answer;

    }



public virtual void SetItemlist(string[] list){


   bool icon=true;//for gameobjects with inventoryicon true   

   // Clearing first makes add fill the slots from 0 in the order of list.
   removeAll();//needed for correct sorting.
   
   bool sound=GL.soundEvents;
   // Turning sound events off stops add from showing an announcement tooltip for each restored
   // item; the old setting comes back afterwards.
   GL.soundEvents=false;
       
   for(int k=0; k<list.Length; k++){
              
               for(int i=0;i<GL.MenuItems.GOs.Length;i++)
                if(GL.MenuItems.GOs[i].GetComponent<GOScript>().inventoryicon==icon
                && GL.MenuItems.GOs[i].name==list[k]){
                        add(i);
			Debug.Log("SetItemlist adding "+list[k]);
                }
      }    
      
      GL.soundEvents=sound;
}




public virtual void itemUsed(string itemname){
    
     bool icon=true;
     int i;
     int index=-1;
     Debug.Log("itemUsed called with "+itemname);

     // Item objects carry an "ib " prefix, so "lamp" is looked up as "ib lamp". If several objects
     // match, the last one wins.
     itemname="ib "+itemname;

     for(i=0; i<GL.MenuItems.GOs.Length; i++)
         if(GL.MenuItems.GOs[i].GetComponent<GOScript>().inventoryicon==icon
         && GL.MenuItems.GOs[i].name==itemname)
             {   index=i;
                 Debug.Log("itemUsed found "+itemname);
             }
      
     // A timesToUse of -1 means unlimited use. Otherwise each call takes one use: with 2 uses, the
     // first call leaves 1 and the second removes the item.
     if( index!=-1 && GL.MenuItems.GOs[index].GetComponent<GOScript>().timesToUse != -1)
     {        
         GL.MenuItems.GOs[index].GetComponent<GOScript>().timesToUse--;
     
         if(GL.MenuItems.GOs[index].GetComponent<GOScript>().timesToUse == 0)
         
         { remove(index);
        Debug.Log("itemUsed removed "+itemname+" from inventory");
         }

     }
}



public virtual void remove(int index){
       
       int i;
       // Every slot holding this index is set to -1, leaving a gap that the next add fills first.
       for( i=0; i<count; i++)
                if(items[i]==index)
                    
                      {         
                                GL.MenuItems.GOs[index].GetComponent<GOScript>().setVisible(false);
                                items[i]=-1;
                      }
}

public virtual void removeAll(){
       
       int i;
       for( i=0; i<count; i++)
                if(items[i]!=-1)
                    
                      {         
                                GL.MenuItems.GOs[items[i]].GetComponent<GOScript>().setVisible(false);
                                items[i]=-1;
                      }
}

public virtual void remove(string itemname){

      bool icon=true;
      int i;
      int index=-1;
      Debug.Log("remove called with "+itemname);

     // Uses the same search as itemUsed, but removes the item at once whatever its timesToUse.
     for(i=0; i<GL.MenuItems.GOs.Length; i++)
         if(GL.MenuItems.GOs[i].GetComponent<GOScript>().inventoryicon==icon
         && GL.MenuItems.GOs[i].name=="ib "+itemname)
             {   index=i;
                 Debug.Log("itemUsed found "+itemname);
             }

     if(index!=-1) remove(index);
}

public virtual void release(int index){
       bar.ReleaseChild(index);
}


 
//put item into slot without moving.
public virtual void reconcat(int index){
       
       int i;
       int j=0;
       Vector3 vec=default(Vector3);
       bool found=false;
       
       // If the index sits in several slots, j ends on the last one.
       for( i=0; i<count; i++)
                if(items[i]==index)
                        {
                                found=true;
                                j=i;
                        }
       // Does nothing when the index is in no slot. Unlike add, it takes no new slot, plays no
       // sound and shows no tooltip.
       if(found)
       {            vec.x= -bar.position.x + GL.MenuItems.GOs[index].GetComponent<GOScript>().position.x;
                    if(GL.MenuItems.GOs[index].GetComponent<GOScript>().offset.x!=0)
                        vec.x=GL.MenuItems.GOs[index].GetComponent<GOScript>().offset.x;
                    
                    // The height follows the slot: with ystart 100 and deltay 40, slot 2 gets y
                    // 20.
                    vec.y=ystart-j*deltay;
                    vec.z=1;
                    
                        // When bar.b and the item's b differ in parity, x moves by half a unit; h
                        // and y work the same way.
                        if((bar.b % 2) != (GL.MenuItems.GOs[index].GetComponent<GOScript>().b % 2))
                        vec.x+=0.5f;
                    if((bar.h % 2) != (GL.MenuItems.GOs[index].GetComponent<GOScript>().h % 2))
                        vec.y+=0.5f;
                    
                    //take item in this position 
                    bar.AddChild(index);
                        
                    GL.MenuItems.GOs[index].GetComponent<GOScript>().setOffset(vec);
                    GL.MenuItems.GOs[index].GetComponent<GOScript>().setVisible(true);

       }
}


//splits if more objects are aligned at the unused positions (related to
//inclusion in inventory items, not to bar position.
public virtual void add(int index){
       
       int i;
       int j=0;
       Vector3 vec=default(Vector3);
       Vector2 pos=default(Vector2);
       string name;
       bool found=false;
       
       for(i=0;i<count;i++) if(items[i]==index) found=true;

        
       if(!found){
              
                  // j stops at the first slot holding -1. When all 20 slots are in use, the item
                  // is not added.
                  for(;j<count && items[j]>-1;j++);
       
                  //found unused position.
                  if(j<count)
                  {
                          items[j]=index;
                   
                          vec.x= - bar.position.x + GL.MenuItems.GOs[index].GetComponent<GOScript>().position.x;
                      if(GL.MenuItems.GOs[index].GetComponent<GOScript>().offset.x!=0)
                            vec.x=GL.MenuItems.GOs[index].GetComponent<GOScript>().offset.x;
                      
                      vec.y=ystart-j*deltay;
                      vec.z=1;
                    
                      if((bar.b % 2) != (GL.MenuItems.GOs[index].GetComponent<GOScript>().b % 2))
                        vec.x+=0.5f;
                      if((bar.h % 2) != (GL.MenuItems.GOs[index].GetComponent<GOScript>().h % 2))
                        vec.y+=0.5f;
                    
                      //take item in this position 
                      bar.AddChild(index);
                      bar.playsound("custom1");
                      
                      GL.MenuItems.GOs[index].GetComponent<GOScript>().setOffset(vec);
                        
                      GL.MenuItems.GOs[index].GetComponent<GOScript>().setVisible(true);

                    // Shown only while GL.soundEvents is on, at x 140 and y equal to the screen
                    // height minus 70, naming the item without its "ib " prefix.
                    if(GL.soundEvents){//make the announcement
                               pos.x=140;
                               pos.y=globals.screenheight-70;
                              name=GL.MenuItems.GOs[index].name.Replace("ib ","");
                              GL.MenuItems.ShowTooltip(GL.GetTranslation("New inventory item:")+" "
                              +GL.GetTranslation("Inventory "+name),pos,0,5);
                     }

          }}
}






public virtual void initialize(int ystart, int deltay, GLScript GLScriptpointer){
       
       
       GL=GLScriptpointer;
       this.ystart=ystart;
       this.deltay=deltay;
       timecounter=0;
       itsup=false;
       
       int i=GL.MenuItems.GetItemindex("Inventorybar");
       
       if(i>-1){
       		bar=GL.MenuItems.GOs[i].GetComponent<GOScript>();

       		bar.toMove=true;
 
       		// bar's starting height becomes its raised height. The lowered height is the screen
       		// height plus half of bar.h, and bar is placed there at once, rounded.
       		inventorybarup=(int)bar.position.y;
       		inventorybardown=(int)(globals.screenheight+bar.h/2); //visible inventorybarpos.y
       
       		bar.setPositionY(Mathf.Round(inventorybardown));
       
       		bar.afaktor=50;
       		bar.Reibung=1.15f;
       }
 
       for(i=0; i<count; i++)
               items[i]=-1;


}

public virtual void Main(){
}
}
