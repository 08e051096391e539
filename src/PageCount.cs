/*
 * Moves this object onto the p transform at the given page index, reached through the static
 * instance.
 */
using UnityEngine;

public class PageCount : MonoBehaviour
{

	public Transform[] p;
	public static PageCount instance;
	void Awake ()
	{
		instance = this;
	}
	public void SetPageCount (int page)
	{
		transform.position = p [page].position;
	}

}
