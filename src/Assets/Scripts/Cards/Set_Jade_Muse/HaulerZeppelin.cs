/*
 * Sets up an air unit card with an optional trigger attached to deploy actions.
 * TriggeredPerforming lets the trigger fire only when the deployed card is a glider unit owned by
 * this card's player and at the same place. TriggeredEffect then calls player.Activate(1).
 */
using UnityEngine;
using System.Collections.Generic;

public class HaulerZeppelin : MonoBehaviour {
	AirUnit airUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;
	
	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	void Start () {
		
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		
		airUnit.labels = new List<Card.Label>(new Card.Label[]{Card.Label.ZEPPELIN});
		
		airUnit.text = "Capacity. Transport.\nEverytime you summon a glider here, you may produce 1.";
		airUnit.printedCost = 4;
		airUnit.fateNumber = 4;
		airUnit.printedForce= 3;
		airUnit.printedSkill = 3;
		airUnit.printedArmor = 5;
		
		airUnit.unique = false;
		airUnit.printedTransport = 1;
		airUnit.printedCapacity = 1;
		
		airUnit.cardInfo = new List<Card.Info>(new Card.Info[]{Card.Info.AIR , Card.Info.CAPACITY, Card.Info.TRANSPORT, Card.Info.PRODUCTION});

		TriggerAbility t = new TriggerAbility(airUnit);
		t.optional = true;
		t.performingCondition = new TriggeredPerforming();
		t.effect = new TriggeredEffect();
		// Attached to DEPLOY actions of both players, so every deploy is inspected; ownership is
		// filtered in TriggeredPerforming.
		t.indexActionAttachedTo = SmartPlayer.ActionIndex.DEPLOY;
		t.attachOnSelfAction = true;
		t.attachOnOpponentAction = true;
		t.delayed = false;
		t.triggerOnSelfDestroy = false;
		
		airUnit.triggeredAbilities.Add(t);
		
		airUnit.cardName = "Hauler Zeppelin";
		airUnit.illustrator = "Marta Ribes";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 666;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Zeppelin";
		airUnit.flavor = string.Empty;	
		
	}
	
	/// <summary>
	/// action must be a TriggerAbilityAction, and triggeringAction.source is the deployed card. The
	/// unit, glider-label and owner tests run before the cast to Unit, so only owned glider units
	/// are cast.
	/// </summary>
	class TriggeredPerforming : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{		
			TriggerAbilityAction t = (TriggerAbilityAction)action;
			
			if(t.triggeringAction.source.type == Card.Type.UNIT && t.triggeringAction.source.labels.Contains(Card.Label.GLIDER) && t.triggeringAction.source.player == player)
			{
				Unit u = (Unit)t.triggeringAction.source;
				Unit us = (Unit)source;
				if(u.place == us.place){
					return true;
				}
			}
		
			return false;
		}
	}
	
	/// <summary>
	/// Calls player.Activate(1) and returns false.
	/// </summary>
	class TriggeredEffect : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{			
			TriggerAbilityAction t = (TriggerAbilityAction)action;
			player.Activate(1);
			return false;
		}
	}
}
