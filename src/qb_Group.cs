/*
 * Groups objects by reparenting them under this transform; Hide, Show, Freeze and UnFreeze only
 * set flags.
 */
using UnityEngine;

public class qb_Group : MonoBehaviour
{
	public string groupName;
	bool visible;
	bool frozen = false;
	public void AddObject(GameObject newObject)
	{
		newObject.transform.parent = this.transform;
	}
	public void Hide()
	{
		visible = false;
	}
	public void Show()
	{
		visible = true;
	}
	public void Freeze()
	{
		frozen = true;
	}
	public void UnFreeze()
	{
		frozen = false;
	}
	public void CleanUp()
	{
		// Destroying the group object also destroys every child added through AddObject.
		DestroyImmediate(this.gameObject);
	}
}
