/// <summary>
/// Logs the volume of each AudioSource attached to this object once, when the component starts.
/// </summary>
[System.Serializable]
public class Demo : UnityEngine.MonoBehaviour
{
	public  virtual  void  Start (){

		var audioSources = this.GetComponents(typeof(UnityEngine.AudioSource));
		foreach(var a  in  audioSources)
			UnityEngine.Debug.Log(((UnityEngine.AudioSource)a).volume);
	}
	
	public  virtual  void  Main (){
	}
}
