/*
 * Mirrors the title string onto a TypogenicText label, rewriting it on every set and once in
 * Awake.
 */
using UnityEngine;

public class Header : MonoBehaviour {
	
	private string _title;
	public string title{
		get{ return _title;}
		set{_title = value; updateHeader();}
	}
	
	public TypogenicText headerTitle;
	
	void Awake()
	{
		updateHeader();	
	}
	 
	private void updateHeader()
	{
		headerTitle.Text = _title;
	}
}
