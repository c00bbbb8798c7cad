/*
 * Test panel: Start shows the hp field, which nothing here assigns, so the label reads 0.
 */
using UnityEngine;

public class BuiTest : Bui
{
	public BuiItemLabel l_hp;
	public BuiItemMessage mes;
	int hp;
	void Start ()
	{
		Initialize ();

		l_hp.Setup (hp.ToString());
	}

	public void messageEnd ()
	{
		Debug.Log ("[BuiTest]message end.");
	}

	void Update ()
	{
	}
}
