using UnityEngine;

public abstract class MenuControl : MonoBehaviour
{
	//
	// Variables
	//
	public MenuAlignment Alignment;
	
	// The menu among the parents.
	public Menu Menu
	{
		get { return GetComponentInParent<Menu>(); }
	}
	
	//
	// Methods
	//
	public virtual void Show()
	{
	}
	
	public virtual void Hide()
	{
	}
	
	public abstract void Draw();
}
