/*
 * Card holding selection and target functions, an effect, and a target prompt.
 */
using UnityEngine;
public class Interrupt : Card
{
	public UFunction selectUFunction;
	public UFunction targetUFunction;
	public Effect effect = new Effect();
	public string chooseTargetMessage = string.Empty;
}
