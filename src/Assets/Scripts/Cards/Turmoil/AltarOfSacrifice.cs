/*
 * Configures a unique gear that lets its controller produce one more resource and adds a pool
 * token each time the controller sacrifices a unit. Start copies the printed data onto the Gear
 * component. It installs an ongoing effect that raises the resource activation bonus. It also
 * registers an optional trigger on the controller's own destroy actions, whose performing
 * condition narrows those destroys to sacrificed units before the effect adds the token.
 */
using UnityEngine;
using System.Collections.Generic;

public class AltarOfSacrifice : MonoBehaviour
{
	public Card.Faction faction;
	private Gear gear;
	public Card.Type type = Card.Type.GEAR;
	public Card.SubType subType = Card.SubType.NONE;	
	
	private void Awake()
	{
		// Awake runs before any Start in Unity, so TypeAuxCard already holds the type, subtype and
		// faction before the Gear is filled in.
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	private void Start()
	{
		gear = GetComponent<Gear>();
		gear.type = type;
		gear.subType = subType;
		gear.faction = faction;
		gear.labels =  new List<Card.Label>(){Card.Label.CLAW, Card.Label.TOOL};
		gear.text = "Unique.\nYou may produce one more.\nEach time you sacrifice a unit add a token to your pool.";
		gear.printedCost = 0;
		gear.fateNumber = 3;
		gear.unique = true;
		gear.cardInfo = new List<Card.Info>() {Card.Info.UPRISING, Card.Info.FIRE_LAND, Card.Info.TOOL_LAND, Card.Info.STONE_LAND};		
		
		gear.ongoingAbility = new Ongoing();

		// Triggered ability
		TriggerAbility triggerAbility = new TriggerAbility(gear);
		triggerAbility.optional = true;
		triggerAbility.performingCondition = new TriggeredPerforming();
		triggerAbility.effect = new TriggeredEffect();
		// Only the controller's own DESTROY actions fire this trigger; opponent destroys and the
		// gear's own destruction are excluded by the flags that follow.
		triggerAbility.indexActionAttachedTo = SmartPlayer.ActionIndex.DESTROY;
		triggerAbility.attachOnSelfAction = true;
		triggerAbility.attachOnOpponentAction = false;
		triggerAbility.delayed = false;
		triggerAbility.triggerOnSelfDestroy = false;
		gear.triggeredAbilities.Add(triggerAbility);

		gear.cardName = "Altar of Sacrifice";
		gear.illustrator = "Marta Olsen";
		gear.rarity = Card.Rarity.UNCOMMON;
		gear.collectionNumber = 119;
		gear.typeText = "Gear";

	}
	
	private class TriggeredPerforming : Effect
	{		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			TriggerAbilityAction triggerAbilityAction = (TriggerAbilityAction)action;
			// Only destroys whose source card is a unit pass. The cast below relies on the trigger
			// being attached to DESTROY actions, and a destroy that is not a sacrifice returns
			// false.
			if (triggerAbilityAction.triggeringAction.source.type == Card.Type.UNIT)
			{
				DestroyAction destroyAction = (DestroyAction)triggerAbilityAction.triggeringAction;
				return destroyAction.isSacrifice;			
			}
			return false;
		}
	}
	
	private class TriggeredEffect : Effect
	{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			player.addPoolToken();
			return true;
		}
	}
	
	private class Ongoing : Effect
	{	
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			// Each resolution adds one to the bonus, which is how the extra production is granted.
			player.activationAction.resourceActivationBonus++;
			
			return true;
		}
	}	
}
