/*
 * Deploys a card from the hand into play: a unit onto a location or aboard an air unit, a weapon
 * onto a unit, or gear onto a card or into the player's assets. perform either pays at once for
 * gear with no attachment filters, or sets waitingForTarget and asks the player for a target.
 * payCostsAndPushInStack recomputes the card's cost, pays it in order (it can pause for a choice
 * and resume), and pushes the action on the player's stack. resolve re-checks the target, runs the
 * effects that place the card, records a summon stat and queues the card's enter-play trigger. The
 * private Effect classes at the end supply the phase, target, placement and energy rules that the
 * constructor registers.
 */
using System.Collections.Generic;

public class DeployAction : Action
{
    /// <summary>
    /// Registers the default cost, performing condition, target condition and effect defined at the
    /// end of this class.
    /// </summary>
    public DeployAction(SmartPlayer pl) : base(pl)
    {
        name = "DeployAction";
        addDefaultCost(new DefaultCost());
        addDefaultPerformingCondition(new DefaultPerformingCondition());
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());
    }

    /// <summary>
    /// Gear whose type, subtype and label attachment fields are all NONE needs no target and goes
    /// straight to payment; every other card waits for a target.
    /// </summary>
    public override void perform(Card source)
    {
        base.perform(source);

        // checkTarget and the cost methods read this field, so it must be set before payment or
        // any target request.
        this.source = source;

        if (source.type == Card.Type.GEAR && 
            ((Gear)source).typeAttachesTo == Card.Type.NONE && 
            ((Gear)source).subtypeAttachesTo == Card.SubType.NONE && 
            ((Gear)source).labelAttachesTo == Card.Label.NONE)
        {
            payCostsAndPushInStack();
        }
        else
        {
            // The player waits for a target under the tag DeployGear for gear and DeployUnit for
            // anything else, weapons included.
            waitingForTarget = true;


            if (source.type==Card.Type.GEAR){
                player.setActionWaitingForTarget(this, "DeployGear");
            }
            else{
                player.setActionWaitingForTarget(this, "DeployUnit");
            }
        }
    }

    protected override void payCostsAndPushInStack()
    {
        if (target != null)
            player.writeDebug("Player: " + playerName + " PayCostsAndPushInStack-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " with target: " + target.name + " of " + getCardPlayerName(target));
        else
            player.writeDebug("Player: " + playerName + " PayCostsAndPushInStack-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " without target");

        // i indexes the cost list so that a payment interrupted by a choice can resume at the same
        // cost.
        int i = 0;

        //reset cost modifier
        source.costModifier = 0;
        // Because costModifier starts from 0, a repeated call does not stack the adjustments of an
        // earlier call.
        if (source.costModifierEffect != null)
            source.costModifierEffect.resolve(player, source, target, this, true);

        // The card's own modifier runs first, then the action's, both in checking mode; e.g.
        // printed cost 4 with modifiers totalling -1 gives source.cost 3.
        foreach (Effect costModifier in costModifiers)
            costModifier.resolve(player, source, target, this, true);

        //make sure cost is right after modifier application
        source.cost = source.printedCost + source.costModifier;

        // Costs are paid for real (checking false) in list order. When a cost sets
        // waitingForChoosing, its index is stored and the loop stops; the next call skips the
        // earlier costs and runs that cost again. E.g. with costs A, B, C and B waiting, the index
        // becomes 1 and the resumed call runs B, then C.
        foreach (Effect cost in costs)
        {
            if (i >= indexOfEffectToResolveAfterChoosing)
                cost.resolve(player, source, target, this, false);

            if (waitingForChoosing)
            {
                indexOfEffectToResolveAfterChoosing = i;
                break;
            }

            i++;
        }

        // While a choice is pending, the player passes with true and the card stays in hand; this
        // method has to be called again to finish paying.
        if (waitingForChoosing)
            player.pass(true);
        else
        {
            // Cleared so that the next deployment starts with the first cost.
            indexOfEffectToResolveAfterChoosing = 0;

            player.showCards.Clear();

            // The card leaves the hand, records this action as pending and goes onto the stack
            // only when no energy loss is outstanding. Otherwise keepInitiative is handed to
            // loseEnergyAction and nothing is pushed in this call.
            if (player.loseEnergyAction.energyToLose <= 0)
            {
                player.hand.Remove(source);
                source.pendingAction = this;
                player.stack.Push(this);
                player.pass(keepInitiative);
            }
            else
            {
                player.loseEnergyAction.keepInitiative = keepInitiative;
                player.pass(true);
            }
        }
    }

    /// <summary>
    /// Dry run of payment for a given target. It recomputes source.cost the same way as
    /// payCostsAndPushInStack, so even a check leaves the card's cost updated. It then asks each
    /// cost in checking mode and finally the card's own costEffect, returning false at the first
    /// refusal.
    /// </summary>
    internal override bool checkCosts(Card source, Card target)
    {
        //reset cost modifier
        source.costModifier = 0;
        if (source.costModifierEffect != null)
            source.costModifierEffect.resolve(player, source, target, this, true);

        foreach (Effect costModifier in costModifiers)
            costModifier.resolve(player, source, target, this, true);

        //make sure cost is right after modifier application
        source.cost = source.printedCost + source.costModifier;

        //normal costs
        foreach (Effect cost in costs)
        {
            bool answer = cost.resolve(player, source, target, this, true);
            if (!answer)
                return false;
        }

        // source.costEffect is used without a null check, so the card has to carry one.
        if (source.costEffect.resolve(player, source, target, this, true))
        {
            if (target != null)
                player.writeDebug("Player: " + playerName + " checkCosts-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " passed with target: " + target.name + " of " + getCardPlayerName(target));
            else
                player.writeDebug("Player: " + playerName + " checkCosts-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " passed without target");

            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Every action-level condition must pass, then the card's own performingCondition, which is
    /// not null-checked here; no target exists yet, so null is passed.
    /// </summary>
    internal override bool checkPerformingConditions(Card source)
    {
        foreach (Effect performingCondition in performingConditions)
        {
            bool answer = performingCondition.resolve(player, source, null, this, true);
            if (!answer)
                return false;
        }

        if (source.performingCondition.resolve(player, source, null, this, true))
        {
            player.writeDebug("Player: " + playerName + " checkPerformingConditions-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " passed");
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Uses the source field set in perform. Action-level conditions run first, then the card's
    /// optional targetCondition. Outside resolve, the costs are also checked against this target,
    /// because the cost modifiers receive the target.
    /// </summary>
    internal override bool checkTarget(Card target)
    {
        foreach (Effect targetCondition in targetConditions)
        {
            bool answer = targetCondition.resolve(player, source, target, this, true);
            if (!answer)
                return false;
        }

        if (source.targetCondition != null)
        {
            bool answer = source.targetCondition.resolve(player, source, target, this, true);
            if (!answer)
                return false;
        }

        if (!resolving)
        {
            if (checkCosts(source, target))
            {
                player.writeDebug("Player: " + playerName + " CheckTarget-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " passed with target: " + target.name + " of " + getCardPlayerName(target));
                return true;
            }
            else
                return false;
        }

        player.writeDebug("Player: " + playerName + " CheckTarget-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " passed with target: " + target.name + " of " + getCardPlayerName(target));
        return true;
    }

    /// <summary>
    /// Re-validates the chosen target before placing the card, because the board may have changed
    /// while the action waited on the stack.
    /// </summary>
    public override void resolve()
    {
        if (target != null)
            player.writeDebug("Player: " + playerName + " Resolve-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " with target: " + target.name + " of " + getCardPlayerName(target));
        else
            player.writeDebug("Player: " + playerName + " Resolve-> Action:" + name + " source: " + source.name + " of " + getCardPlayerName(source) + " without target");

        bool ok = true;
        // With resolving set, checkTarget skips the cost check, since costs were already paid when
        // the action was pushed.
        resolving = true;
        source.pendingAction = null;

        // A null target (gear going to the assets) passes only through the second test.
        if (checkTarget(target) || target == null)
        {
            foreach (Effect effect in effects)
            {
                // The first failing effect resets the action and skips the rest. Unlike an invalid
                // target, this path does not send the card to the discard pile.
                ok = effect.resolve(player, source, target, this, false);
                if (!ok)
                {
                    reset();
                    break;
                }
            }

            if (ok) //adding summon stat
            {
                PlayerStats.summonedCard(player.firstPlayer);

                resolveTriggeredAbilities();

                // The enter-play trigger is only queued here. A temporary TriggerAbilityAction is
                // built so that the trigger's condition and cost can be checked. On success the
                // counters rise and the card is flagged as triggerable for this player.
                if (source.enterPlayTrigger != null)
                {
                    TriggerAbilityAction trigger = new TriggerAbilityAction(player);
                    trigger.triggeringAction = this;

                    source.enterPlayTrigger.triggeringAction = this;

                    // A null condition or cost counts as satisfied. Both are evaluated in checking
                    // mode, so nothing is paid here.
                    if (source.enterPlayTrigger.performingCondition == null || source.enterPlayTrigger.performingCondition.resolve(player, source, null, (TriggerAbilityAction)trigger, true))
                        if (source.enterPlayTrigger.cost == null || source.enterPlayTrigger.cost.resolve(player, source, null, (TriggerAbilityAction)trigger, true))
                        {
                            // Mandatory triggers are also counted in obligatoryTriggersLeft; every
                            // queued trigger adds to triggersLeft and abilitiesTriggered.
                            if (!source.enterPlayTrigger.optional)
                                player.obligatoryTriggersLeft++;

                            source.setCanBeTriggered(true, player.firstPlayer);

                            player.triggersLeft++;
                            abilitiesTriggered++;
                        }
                }
            }
        }
        else
            cancel(false);

        // Cleared on both paths, including after cancel(false) for an invalid target.
        resolving = false;
    }

    /// <summary>
    /// A cancel not made by the player (as when resolve finds the target invalid) sends the card to
    /// the discard pile; a player's cancel adds nothing to it here.
    /// </summary>
    public override void cancel(bool byPlayer)
    {
        base.cancel(byPlayer);

        if (!byPlayer)
            player.discardPile.Add(source);
    }

    /// <summary>
    /// A card may be deployed only from this player's hand, in the summon phase, with an empty
    /// stack, by a player who holds both the initiative and the turn, and never if it is a DISRUPT
    /// card.
    /// </summary>
    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (TurnHelper.phase == TurnHelper.Phase.SUMMONPHASE && player.stack.Count == 0)
            {
                if (TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Turn.ONE : TurnHelper.Turn.TWO))
                {
                    if (TurnHelper.turn == (player.firstPlayer ? TurnHelper.Turn.ONE : TurnHelper.Turn.TWO) && player.hand.Contains(source) && source.type != Card.Type.DISRUPT)
                    {
                        // A unique card is refused if this player already has a card in play with
                        // the same name; the opponent's cards are not checked.
                        if (source.unique)
                        {
                            foreach (Card unitInPlay in player.cardsInPlay)
                                if (unitInPlay.name == source.name)
                                    return false;
                        }

                        // Units and locations need nothing more. A weapon needs a free unit and
                        // gear needs a matching host; any other type ends at the final false.
                        if (source.type == Card.Type.UNIT || source.type == Card.Type.LOCATION)
                            return true;
                        else if (source.type == Card.Type.WEAPON && source.type == Card.Type.WEAPON) //for each unit that has no weapons
                        {
                            // A weapon is deployable when at least one of the player's own units
                            // in play has no weapon and matches the weapon's subtype (ALL matches
                            // any) and label (NONE matches any).
                            Weapon weaponToCheck = (Weapon)source;

                            foreach (Card unitInPlay in player.cardsInPlay)
                                if (unitInPlay.type == Card.Type.UNIT)
                                {
                                    Unit unit = (Unit)unitInPlay;

                                    if (unit.getWeapons().Count <= 0)
                                        if ((weaponToCheck.subtypeAttachesTo == Card.SubType.ALL || weaponToCheck.subtypeAttachesTo == unit.subType))
                                            if (weaponToCheck.labelAttachesTo == Card.Label.NONE || unit.labels.Contains(weaponToCheck.labelAttachesTo))
                                                return true;
                                }
                        }
                        else if (source.type == Card.Type.GEAR)
                        {
                            // Gear passes at once in the two cases below. Otherwise it needs one
                            // of the player's own cards in play that passes all three filters.
                            Gear gear = (Gear)source;

                            if (gear.typeAttachesTo == Card.Type.NONE && gear.subType == Card.SubType.NONE && gear.labelAttachesTo == Card.Label.NONE)
                                return true;

                            if (gear.typeAttachesTo == Card.Type.LOCATION)
                                return true;

                            foreach (Card unitInPlay in player.cardsInPlay)
                                if (gear.typeAttachesTo == Card.Type.NONE || gear.typeAttachesTo == unitInPlay.type)
                                    if (gear.subType == Card.SubType.NONE || gear.subtypeAttachesTo == unitInPlay.subType)
                                        if (gear.labelAttachesTo == Card.Label.NONE || unitInPlay.labels.Contains(gear.labelAttachesTo))
                                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Accepts a target by kind of deployment, tried in this order: a unit onto one of the player's
    /// table locations, a ground unit aboard an own air unit in play, gear onto a card that passes
    /// its filters, or a weapon onto an own unit. A null target and every other combination return
    /// false.
    /// </summary>
    private class DefaultTargetCondition : Effect
    {
        public DefaultTargetCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (target != null)
            {
                // Subtypes must match: a ground unit goes only on a ground location and an air
                // unit only on an air location. Any other pairing ends at the final false.
                if (target.type == Card.Type.LOCATION && player.tableLocations.Contains((Location)target) && source.type == Card.Type.UNIT)
                {
                    if (source.subType == Card.SubType.GROUND && target.type == Card.Type.LOCATION && ((Location)target).subType == Card.SubType.GROUND) //deployable on ground location
                        return true;
                    else if (source.subType == Card.SubType.AIR)
                    {
                        if (target.type == Card.Type.LOCATION && ((Location)target).subType == Card.SubType.AIR)//deployable on air location
                            return true;
                        else
                            return false;
                    }
                }
                else if (target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR && source.type == Card.Type.UNIT && source.subType == Card.SubType.GROUND && target.isInPlay && target.player == player)//is an AIR unit
                {
                    // For boarding, the air unit must be this player's own, in play, with room
                    // left; remaining capacity 0 refuses.
                    AirUnit a = (AirUnit)target;

                    return a.getRemainingCapacity() > 0;
                }
                else if (source.type == Card.Type.GEAR)
                {
                    // Gear that cannot go on enemy cards needs a target among this player's cards
                    // in play, unless the target is a location. After that, each filter that is
                    // not NONE must match the target.
                    Gear t = (Gear)source;

                    if (!t.canAttachOnEnemyCard && !player.cardsInPlay.Contains(target) && target.type != Card.Type.LOCATION)
                        return false;

                    if (t.typeAttachesTo != Card.Type.NONE && target.type != t.typeAttachesTo)
                        return false;

                    if (t.subtypeAttachesTo != Card.SubType.NONE && target.subType != t.subtypeAttachesTo)
                        return false;

                    if (t.labelAttachesTo != Card.Label.NONE && !target.labels.Contains(t.labelAttachesTo))
                        return false;

                    return true;
                }
                else if (player.cardsInPlay.Contains(target))
                {
                    
                    if (source.type == Card.Type.UNIT && source.subType == Card.SubType.GROUND)//is a ground unit
                    {
                        if (target.type == Card.Type.UNIT && source.subType == Card.SubType.AIR)//AIR unit (targeting for aboard)
                        {
                            AirUnit a = (AirUnit)target;
                            GroundUnit u = (GroundUnit)source;

                            return a.getRemainingCapacity() >= 1;
                        }

                        return false;
                    }

                    else if (source.type == Card.Type.WEAPON && target.type == Card.Type.UNIT)
                    {
                        // A weapon goes only on a unit that has no weapon yet. Here ALL, not NONE,
                        // is the wildcard for type and subtype, while the label still uses NONE.
                        Weapon e = (Weapon)source;
                        Unit t = (Unit)target;

                        if (t.getWeapons().Count > 0)
                            return false;

                        if (e.typeAttachesTo != Card.Type.ALL && target.type != e.typeAttachesTo)
                            return false;

                        if (e.subtypeAttachesTo != Card.SubType.ALL && target.subType != e.subtypeAttachesTo)
                            return false;

                        if (e.labelAttachesTo != Card.Label.NONE && !target.labels.Contains(e.labelAttachesTo))
                            return false;

                        return true;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Places the card according to its kind, then marks it as in play. The casts rely on the
    /// target having passed DefaultTargetCondition: a weapon's target is a unit, an air unit's is
    /// an air location, and a ground unit's is a ground location or an air unit.
    /// </summary>
    private class DefaultEffect : Effect
    {
        public DefaultEffect()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (source.type == Card.Type.GEAR)
            {
                Gear gear = (Gear)source;

                // Gear without a target goes to the player's assets. With a target, the link is
                // kept on both sides: in target.attachments and in gear.attachedTo.
                if (target == null)
                {
                    player.assets.Add(gear);
                }
                else
                {
                    target.attachments.Add(gear);
                    gear.attachedTo = target;
                }
            }

            if (source.type == Card.Type.WEAPON)
            {
                Weapon weapon = (Weapon)source;
                Unit t = (Unit)target;
                t.attachments.Add(weapon);
                weapon.attachedTo = (Unit)target;
            }

            if (source.type == Card.Type.UNIT && source.subType == Card.SubType.AIR)
            {
                AirUnit unit = (AirUnit)source;
                Air t = (Air)target;
                // Only the master client reports the new placement through setPlaceCard.
                unit.place = t;

                if (unit.networkmanagergame.isMasterClient())
                    unit.networkmanagergame.setPlaceCard(unit.cardID, unit.place.cardID);

                // The location keeps a separate unit list and a per-turn summon counter for each
                // player, chosen by firstPlayer.
                if (player.firstPlayer)
				{
                    t.unitsHerePlayer1.Add(unit);
					t.unitsSummonedThisTurnPlayer1++;
				}
				else
				{
                    t.unitsHerePlayer2.Add(unit);
					t.unitsSummonedThisTurnPlayer2++;
				}
                
            }
            if (source.type == Card.Type.UNIT && source.subType == Card.SubType.GROUND)
            {
                GroundUnit unit = (GroundUnit)source;
                if (target.type == Card.Type.LOCATION)
                {
                    Ground t = (Ground)target;
                    unit.place = t;

                    if (unit.networkmanagergame.isMasterClient())
                        unit.networkmanagergame.setPlaceCard(unit.cardID, unit.place.cardID);

                    if (player.firstPlayer)
					{
                        t.unitsHerePlayer1.Add(unit);
						t.unitsSummonedThisTurnPlayer1++;
					}
					else
					{
                        t.unitsHerePlayer2.Add(unit);
						t.unitsSummonedThisTurnPlayer2++;
					}
                    
                }
                else if (target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR)
                {
                    // Boarding links both ways and also lists the ground unit among the air unit's
                    // attachments. The summon counter that rises belongs to the location where the
                    // air unit stands.
                    AirUnit t = (AirUnit)target;
                    unit.aboard = t;
                    t.aboardUnits.Add(unit);
                    t.attachments.Add(unit);

                    if (player.firstPlayer){
                        t.place.unitsSummonedThisTurnPlayer1++;
					}
                    else{
                        t.place.unitsSummonedThisTurnPlayer2++;
					}
                    
                }
            }

            // Every deployment ends here, including locations, which match none of the branches
            // above. The card is flagged as just entered, added to cardsInPlay and marked in play,
            // and the master client reports the flag through isInPlayCard before CardUpdate.
            source.justEnteredPlay = true;
            player.cardsInPlay.Add(source);
            source.isInPlay = true;
            if ( source.networkmanagergame.isMasterClient()){
                source.networkmanagergame.isInPlayCard(source.cardID, source.isInPlay);
                
			}
			source.CardUpdate();
            return true;
        }
    }

    /// <summary>
    /// Energy is counted as cards in resourcePile. A check passes when the pile holds at least
    /// source.cost cards (cost 3 with 2 cards fails); paying hands source.cost to payEnergy.
    /// </summary>
    private class DefaultCost : Effect
    {
        public DefaultCost()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (checking)
                return player.resourcePile.Count >= source.cost;
            else
            {
                player.payEnergy(source.cost);
                return true;
            }
        }
    }


}
