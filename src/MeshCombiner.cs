using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
public class MeshCombiner : MonoBehaviour {

	// Use this for initialization
	public bool convineonstart;
	public bool RemoveChildrens;
	void Start () {
	
		if(convineonstart)
		{
			convine();
		}
	}
	
	/// <summary>
	/// Merges the meshes of the children, including this object's own mesh. Anything tagged "fire"
	/// is skipped and left out of the array.
	/// </summary>
	public void convine()
	{
	MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		 CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		 int i = 0;
		 int n = 0;
		 while (i < meshFilters.Length) {
		     if(meshFilters[i].tag != "fire")
		     {
		     combine[n].mesh = meshFilters[i].sharedMesh;
		     combine[n].transform = meshFilters[i].transform.localToWorldMatrix;
		     n++;
		     if(RemoveChildrens)
		     {
		     	meshFilters[i].gameObject.active = false;
		     }
		     }
		     i++;
		 }
		 System.Array.Resize(ref combine, n);
		
		 // A new Mesh is assigned before combining so that a shared mesh asset is not overwritten.
		 transform.GetComponent<MeshFilter>().mesh = new Mesh();
		 transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		 transform.gameObject.active = true;
	}
}
