using UnityEngine;
using System.Collections;

// This class combines all children of a game object into one. Attach this to a new empty game object, and put the object you would like to combine the children of
// in the inspector.

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	public bool generateTriangleStrips = true;   	
	void Start () {
		// This includes this object's own MeshFilter, if it has one.
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		
		Hashtable materialToMesh = new Hashtable();
		
		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter = filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Maps each child's vertices into this object's local space, so the combined mesh
				// lines up when it is attached here or to an identity child.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;				
				for (int m=0;m<materials.Length;m++) {		
					// Materials beyond the mesh's submesh count reuse its last submesh.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
		
					// The table is keyed by material reference, so all children sharing a material
					// end up in one combined mesh.
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add (instance);
					}
					else {
						objects = new ArrayList ();
						objects.Add (instance);
						materialToMesh.Add (materials[m], objects);
	              	}
	             }
	
	       	   // Only sources that were included are hidden. Renderers skipped above keep their
	       	   // state.
	       	   curRenderer.enabled = false;
	      	}
		}
		 	
		foreach (DictionaryEntry de in materialToMesh) {
	     	ArrayList elements = (ArrayList)de.Value;
	       	MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
	       		
	       	// We have a maximum of one material, so just attach the mesh to our own game object
	       	if (materialToMesh.Count == 1) 
	       	{			
	         	// Make sure we have a mesh filter & renderer
	        	if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
	            	
	         	if (!GetComponent("MeshRenderer"))
	            	gameObject.AddComponent("MeshRenderer");
	
				MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
				meshFilter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;	
				renderer.enabled = true;
			} 
			// We have multiple materials to take care of, build one mesh / gameobject for each material
			// and parent it to this object
			else 
			{
				GameObject go = new GameObject ("Combined mesh");
				go.transform.parent = transform;
				// The identity local transform is required because the combined vertices are
				// already in this object's space.
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;			
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}		
	}
}
