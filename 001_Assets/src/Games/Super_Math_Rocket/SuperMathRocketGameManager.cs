/*
 * Holds one arithmetic exercise as two operands, a third number and an operator flag, and formats
 * it as text, such as 7-3=4 in full or 7-3 without the equals part.
 */
using SelbeRio.Interface;
using SelbeRio.Visual;
using SelbeRio.Events;
using UnityEngine;
using SelbeRio.Ui;
using DG.Tweening;
using SelbeRio.Sound;

// result and input wrapper
public class Calculation
{
	public int nr1;
	public int nr2;
	public int nr3;
	public bool isAddition;

	public Calculation(int nr1, int nr2, int nr3, bool isAddition)
	{
		this.nr1 = nr1;
		this.nr2 = nr2;
		this.nr3 = nr3;
		this.isAddition = isAddition;
	}

	public override string ToString()
	{
		// delegate to specialized method
		return ToString(true);
	}

	/// <summary>
	/// Joins the parts with no spaces; when includeEqual is false, nr3 is left out, so (7, 3, 4,
	/// subtraction) gives 7-3.
	/// </summary>
	public string ToString(bool includeEqual)
	{
		// determine operator
		string op = (this.isAddition ? "+" : "-");

		// call for string
		return this.nr1.ToString() + op + this.nr2.ToString() +  (includeEqual ? "=" + this.nr3.ToString() : "");
	}
}
