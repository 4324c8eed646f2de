/*
 * Keeps up to 100 named string variables in two parallel arrays: slot i of items holds a name and
 * slot i of value holds its text, with count marking how many leading slots are in use. Lookups
 * scan those slots for an exact name match.
 */
using System;
using UnityEngine;
using ULIB;

[Serializable]
public class GameflowStrings : MonoBehaviour {

public int count;
public string[] items;
public string[] value;

public GameflowStrings () {

items=new string[100];
value=new string[100];

}

public virtual void addVariable(string name){
 
 // When all 100 slots are taken, the name is dropped and the failure is only logged. A name added
 // twice takes two slots.
 if(count<items.Length){
       items[count]=name;
       value[count]=string.Empty;
       count++;

  }else Debug.Log("Error while adding a gameflow var to the stringTab: full");
}



public virtual void setValue(string name, string v){
       
       
       int i;
       bool found=false;
       
       if(count>0){
            for(i=0;i<count;i++){
                 
                 if(items[i]==name)
                  { value[i]=v; found=true; }
             }
        }
     
       if(!found){
            Debug.Log("Error setting a value of a gameflow var: var "+name+" not found");
        }
}


public virtual string getValue(string name){
      
      int i;
      bool found=false;
      string answer=null;
      
      if(count>0){
            for(i=0;i<count;i++){
                
                 // The scan goes on past a match, so with duplicate names the last slot's value is
                 // returned. A result of null means the name was not found.
                 if(items[i]==name)
                   { answer=value[i]; found=true; }
            }
      }
      
      if(!found){
            Debug.Log("Error getting a value of a gameflow var: var "+name+" not found");
      }
      
      return answer;
}

public virtual bool variableInList(string name){
      
     int i;
      bool found=false;
      
      if(count>0){
            for(i=0;i<count;i++){
                
                 if(items[i]==name)
                   { found=true; }
            }
      }
      
      return found;

}

public virtual void Main () {

}
}
