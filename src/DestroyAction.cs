/*
 * Removes a card from play and puts it in its owner's discard pile, resolving at once rather than
 * going through the stack. The default effect detaches the card from wherever it sits: a
 * location's unit list, an air unit it is aboard, the card a gear or weapon is attached to, or the
 * assets. It records that holder in destroyedFrom, then destroys the cards hanging on the card
 * with fresh copies of this action. isSacrifice marks destructions started through
 * performSacrifice, and reset clears both fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyAction : Action
{

    /// <summary>
    /// Set by the default effect to the air unit, location or card that the destroyed card was
    /// taken from; it stays null for gear taken from the assets.
    /// </summary>
    public Card destroyedFrom;
    public bool isSacrifice;

    public DestroyAction(SmartPlayer pl) : base(pl)
    {
        addDefaultCost(new DefaultCost());
        addDefaultPerformingCondition(new DefaultPerformingCondition());
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());
    }

    /// <summary>
    /// Copy used for cascading destroys. The effect lists are copied into new LinkedLists, so the
    /// copy shares the same Effect objects, but changing its lists leaves the original's lists
    /// untouched.
    /// </summary>
    public DestroyAction(DestroyAction defaultAction) : base(defaultAction.player)
    {
        name = "DestroyAction";

        costs = new LinkedList<Effect>(defaultAction.costs);

        performingConditions = new LinkedList<Effect>(defaultAction.performingConditions);
        targetConditions= new LinkedList<Effect>(defaultAction.targetConditions);
        effects = new LinkedList<Effect>(defaultAction.effects);
        source = defaultAction.source;
    }

    /// <summary>
    /// Resolves immediately; nothing is paid or pushed on the stack.
    /// </summary>
    public override void perform(Card source)
    {
        base.perform(source);

        this.source = source;

        resolve();
    }

    /// <summary>
    /// Same as perform, but flags the destruction as a sacrifice before resolving.
    /// </summary>
    public void performSacrifice(Card source)
    {
        base.perform(source);

        this.source = source;

        isSacrifice = true;

        resolve();
    }

    public override void reset()
    {
        base.reset();

        isSacrifice = false;
        destroyedFrom = null;
    }


    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        /// <summary>
        /// Only a card in play for either player can be destroyed.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (player.cardsInPlay.Contains(source) || player.opponent.cardsInPlay.Contains(source))
            {
                return true;
            }

            return false;
        }
    }

    private class DefaultEffect : Effect
    {
        public DefaultEffect()
        {
        }

        /// <summary>
        /// An indestructible card returns false before anything changes, the stat included. The
        /// lists used are those of the destroyed card's own player, so the action works on the
        /// opponent's cards as well.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (source.indestructible)
                return false;

            //adding destroyed stat
            PlayerStats.destroyedCard(source.player.firstPlayer);

            DestroyAction destroyAction = (DestroyAction)action;

            source.isInPlay = false;
            if (source.type == Card.Type.UNIT)//is a unit
            {
                if (source.subType == Card.SubType.GROUND)//is a ground unit
                {
                    if (((GroundUnit)source).aboard != null)//destroyed from an air unit
                    {
                        destroyAction.destroyedFrom = ((GroundUnit)source).aboard;

                        ((GroundUnit)source).aboard.aboardUnits.Remove((GroundUnit)source);
                        ((GroundUnit)source).aboard.attachments.Remove((GroundUnit)source);
                    }
                    else //destroyed from ground location
                    {
                        destroyAction.destroyedFrom = ((GroundUnit)source).place;
                        Ground l = (Ground)((GroundUnit)source).place;
                        if (((GroundUnit)source).player.firstPlayer){
                            l.unitsHerePlayer1.Remove((GroundUnit)source);
						}
                        else{
                            l.unitsHerePlayer2.Remove((GroundUnit)source);
						}
                    }

                    ((GroundUnit)source).place = null;
                    ((GroundUnit)source).aboard = null;
                    ((GroundUnit)source).player.cardsInPlay.Remove((Card)source);
                    ((GroundUnit)source).player.discardPile.Add((Card)source);
					
                    // Each attachment gets its own copy of this action, so its destroyedFrom does
                    // not overwrite this one.
                    foreach (Card attachment in ((GroundUnit)source).attachments)
                    {
                        DestroyAction nextDestroy = new DestroyAction((DestroyAction)action);

                        nextDestroy.perform(attachment);
                    }
                }
                else if (source.subType == Card.SubType.AIR)//is an air unit
                {
                    destroyAction.destroyedFrom = ((AirUnit)source).place;

                    if (((AirUnit)source).player.firstPlayer)
                    {
                        ((AirUnit)source).place.unitsHerePlayer1.Remove((AirUnit)source);
					}
                    else
                    {
                        ((AirUnit)source).place.unitsHerePlayer2.Remove((AirUnit)source);
					}

                    ((AirUnit)source).place = null;
                    ((AirUnit)source).player.cardsInPlay.Remove((Card)source);
                    ((AirUnit)source).player.discardPile.Add((Card)source);

                    foreach (Card attachment in ((AirUnit)source).attachments)
                    {
                        DestroyAction nextDestroy = new DestroyAction((DestroyAction)action);

                        nextDestroy.perform(attachment);
                    }

                    // ToArray takes a snapshot, because each nested destroy removes its ground
                    // unit from aboardUnits while the loop runs.
                    foreach (GroundUnit aboardUnit in ((AirUnit)source).aboardUnits.ToArray())
                    {
                        DestroyAction nextDestroy = new DestroyAction((DestroyAction)action);

                        nextDestroy.perform(aboardUnit);
                    }
                }
            }
            else if (source.type == Card.Type.GEAR) //is a gear
            {
                Gear gear = (Gear)source;

                // Attached gear is detached from its holder; unattached gear is taken from its
                // owner's assets.
                if (gear.attachedTo != null)
                {
                    destroyAction.destroyedFrom = ((Gear)source).attachedTo;

                    gear.attachedTo.attachments.Remove((Gear)source);

                    gear.attachedTo = null;
                }
                else
                {
                    ((Gear)source).player.assets.Remove((Card)source);
                }

                gear.player.cardsInPlay.Remove((Card)source);
                gear.player.discardPile.Add(gear);
				
            }
            else if (source.type == Card.Type.WEAPON) //is a weapon
            {
                Weapon weapon = (Weapon)source;

                // A weapon is taken from the card it is attached to, and its own attachments are
                // destroyed after it.
                destroyAction.destroyedFrom = weapon.attachedTo;


                weapon.attachedTo.attachments.Remove(weapon);
    
                weapon.attachedTo = null; 

                weapon.player.cardsInPlay.Remove((Card)weapon);
                weapon.player.discardPile.Add((Card)weapon);

                foreach (Card attachment in weapon.attachments)
                {
                    DestroyAction nextDestroy = new DestroyAction((DestroyAction)action);

                    nextDestroy.perform(attachment);
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Destruction has no cost and no target requirement.
    /// </summary>
    private class DefaultCost : Effect
    {
        public DefaultCost()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            return true;
        }
    }

    private class DefaultTargetCondition : Effect
    {
        public DefaultTargetCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            return true;
        }
    }
}
