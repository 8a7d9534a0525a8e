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
	/// is skipped, which leaves an empty entry in the array.
	/// </summary>
	public void convine()
	{
	MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		 CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		 int i = 0;
		 while (i < meshFilters.Length) {
		     if(meshFilters[i].tag != "fire")
		     {
		     combine[i].mesh = meshFilters[i].sharedMesh;
		     combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		     if(RemoveChildrens)
		     {
		     	meshFilters[i].gameObject.active = false;
		     }
		     }
		     i++;
		 }
		
		 // A new Mesh is assigned before combining so that a shared mesh asset is not overwritten.
		 transform.GetComponent<MeshFilter>().mesh = new Mesh();
		 transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		 transform.gameObject.active = true;
	}
}
