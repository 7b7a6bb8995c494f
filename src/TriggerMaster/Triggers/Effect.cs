/*
 * Base for the costs, conditions and effects attached to actions: resolve returns true by default,
 * and Clone makes a shallow copy sharing the creator card reference.
 */
using System;

public class Effect : ICloneable
{
    public bool isDefault = true;
    public Card creator;
    public bool oneShot;
    public bool untilEndOfTurn;
    public bool firstPlayer;

    internal Effect()
    {
    }

    public object Clone()
    {
        return this.MemberwiseClone();
    }

    public virtual bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
    {
        return true;
    }	
}
