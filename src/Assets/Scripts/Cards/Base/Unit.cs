/*
 * A card with force, skill, armor, extract and transport stats, each kept as a printed value and a
 * current value. Init copies the printed values into the current ones. CardUpdate recomputes the
 * current values from the card's stat modifiers on any client that is not a non-master client in a
 * room, and the master client pushes each changed value through the network manager.
 * UpdateUnitIcons keeps the extract, immunity and transport icons in step with those current
 * values, and the stats panel is shown only while the card is in play.
 */
using UnityEngine;
using System.Collections.Generic;

public class Unit : Card {

	public int force;
	public int printedForce;
	public int skill;
	public int printedSkill;
	public int armor;
	public int printedArmor;

	public int extract;
	public int printedExtract;
	public int transport;
	public int printedTransport;

	/// <summary>
	/// The location this unit occupies; it is null while the unit is unplaced, and
	/// returnToItsOwnerHand clears it.
	/// </summary>
	public Location place=null;

	/// <summary>
	/// Icons created by addIcon and positioned by UpdateUnitIcons.
	/// </summary>
	protected List<DynamicIcon> dynamicIcons = new List<DynamicIcon> ();
	
	public bool damaged;

	public bool immuneToFate;
	public bool printedImmuneToFate;


	public bool contributeForce;

	/**
	 * Es el scrip que muestra en la carta de forma dinamica todas las estadisticas de esta
	 */
	private UnitStats unitStats;

	/// <summary>
	/// Needs a TypeAuxCard on the same object, whose StatsPanel prefab is instantiated and pointed
	/// back at this unit.
	/// </summary>
	void Awake(){
		GameObject unitStatsGO = (GameObject)Instantiate(GetComponent<TypeAuxCard>().StatsPanel);
		unitStats = unitStatsGO.GetComponent<UnitStats>();
		unitStats.parentCard=this;

	}

	public override void Init ()
	{
		base.Init ();
		force = printedForce;
		skill = printedSkill;
		armor = printedArmor;
		extract = printedExtract;
		transport = printedTransport;
		immuneToFate = printedImmuneToFate;
	}

	public override void CardUpdate ()
	{
		base.CardUpdate ();

		// Non-master clients in a room skip the recalculation and keep their current values as
		// they are.
		if (!networkmanagergame.isNonMasterClientInRoom ()) {

			int newForce = modifiedStat (printedForce,
				Card.StatModifierType.UNIT_FORCE, Card.StatModifierType.UNIT_UEOT_FORCE,
				Card.StatModifierType.UNIT_FORCE_LIMIT, Card.StatModifierType.UNIT_UEOT_FORCE_LIMIT);
			int newSkill = modifiedStat (printedSkill,
				Card.StatModifierType.UNIT_SKILL, Card.StatModifierType.UNIT_UEOT_SKILL,
				Card.StatModifierType.UNIT_SKILL_LIMIT, Card.StatModifierType.UNIT_UEOT_SKILL_LIMIT);
			int newArmor = modifiedStat (printedArmor,
				Card.StatModifierType.UNIT_ARMOR, Card.StatModifierType.UNIT_UEOT_ARMOR,
				Card.StatModifierType.UNIT_ARMOR_LIMIT, Card.StatModifierType.UNIT_UEOT_ARMOR_LIMIT);
			int newExtract = modifiedStat (printedExtract,
				Card.StatModifierType.UNIT_EXTRACT, Card.StatModifierType.UNIT_UEOT_EXTRACT,
				Card.StatModifierType.UNIT_EXTRACT_LIMIT, Card.StatModifierType.UNIT_UEOT_EXTRACT_LIMIT);
			int newTransport = modifiedStat (printedTransport,
				Card.StatModifierType.UNIT_TRANSPORT, Card.StatModifierType.UNIT_UEOT_TRANSPORT,
				Card.StatModifierType.UNIT_TRANSPORT_LIMIT, Card.StatModifierType.UNIT_UEOT_TRANSPORT_LIMIT);

			//si hay modificadores de inmunidad, mandan ellos sobre el valor impreso
			bool newImmuneToFate = printedImmuneToFate;
			List<Card.StatModifierType> immuneTypes = new List<Card.StatModifierType> ();
			immuneTypes.Add (Card.StatModifierType.UNIT_IMMUNETOFATE);
			immuneTypes.Add (Card.StatModifierType.UNIT_UEOT_IMMUNETOFATE);
			var immuneModifiers = getModifiers (immuneTypes);
			// When immunity modifiers exist, the result is the AND of their logicModifier values,
			// so one true and one false give false even if the printed value is true; with none,
			// the printed value stands.
			if (immuneModifiers.Count > 0) {
				newImmuneToFate = true;
				foreach (Card.StatModifier modifier in immuneModifiers) {
					newImmuneToFate = newImmuneToFate && modifier.logicModifier;
				}
			}

			// Only changed values are written, so the master client sends an update only when a
			// stat actually moves.
			if (force != newForce) {
				force = newForce;
				if (networkmanagergame.isMasterClient ()) {
					networkmanagergame.setCurrentPowerUnit (cardID, force);
				}
			}
			if (skill != newSkill) {
				skill = newSkill;
				if (networkmanagergame.isMasterClient ()) {
					networkmanagergame.setCurrentTacticsUnit (cardID, skill);
				}
			}
			if (armor != newArmor) {
				armor = newArmor;
				if (networkmanagergame.isMasterClient ()) {
					networkmanagergame.setCurrentDefenseUnit (cardID, armor);
				}
			}
			if (extract != newExtract) {
				extract = newExtract;
				if (networkmanagergame.isMasterClient ()) {
					networkmanagergame.setCurrentExtractUnit (cardID, extract);
				}
			}
			if (transport != newTransport) {
				transport = newTransport;
				if (networkmanagergame.isMasterClient ()) {
					networkmanagergame.setCurrentTransportUnit (cardID, transport);
				}
			}
			if (immuneToFate != newImmuneToFate) {
				immuneToFate = newImmuneToFate;
				if (networkmanagergame.isMasterClient ()) {
					networkmanagergame.setCurrentImmuneUnit (cardID, immuneToFate);
				}
			}
		}

		// The active checks toggle the stats panel only on a change into or out of play, not on
		// every frame.
		if (isInPlay) {
			if (unitStats != null && !unitStats.gameObject.active) {
				unitStats.gameObject.SetActiveRecursively (true);
			}
		} else if (unitStats != null && unitStats.gameObject.active) {
			unitStats.gameObject.SetActiveRecursively (false);
		}
	}

	/**
	 * Suma al valor impreso los modificadores, lo limita y nunca baja de cero
	 */
	private int modifiedStat(int printedValue, Card.StatModifierType bonus, Card.StatModifierType bonusUntilEndOfTurn,
	                         Card.StatModifierType limit, Card.StatModifierType limitUntilEndOfTurn){

		// Order matters: bonuses come first, then caps, then the zero floor. Printed 3 with
		// bonuses +2 and -1 gives 4, and a limit of 2 then cuts it to 2; bonuses summing to -5
		// give -2, which is floored to 0. A cap only lowers the value, and among several caps the
		// smallest wins.
		int value = printedValue;

		List<Card.StatModifierType> bonusTypes = new List<Card.StatModifierType> ();
		bonusTypes.Add (bonus);
		bonusTypes.Add (bonusUntilEndOfTurn);
		foreach (Card.StatModifier modifier in getModifiers(bonusTypes)) {
			value += modifier.intModifier;
		}

		List<Card.StatModifierType> limitTypes = new List<Card.StatModifierType> ();
		limitTypes.Add (limit);
		limitTypes.Add (limitUntilEndOfTurn);
		foreach (Card.StatModifier modifier in getModifiers(limitTypes)) {
			if (value > modifier.intModifier) {
				value = modifier.intModifier;
			}
		}

		if (value < 0) {
			value = 0;
		}
		return value;
	}

	public override void UpdateUnitIcons ()
	{
		if (isInPlay) {
			bool needsExtractIcon = true;
			bool needsImmuneIcon = true;
			bool needsTransportIcon = true;

			// Each existing icon is destroyed if its stat no longer applies and marks its type as
			// present, so a type is added only when no icon of it exists and the stat applies.
			// Removing an entry and stepping i back keeps the loop on the element that shifted
			// into slot i.
			for (int i = 0; i < dynamicIcons.Count; i++) {
				DynamicIcon icon = dynamicIcons[i];
				if (icon.type == DynamicIcon.Type.EXTRACT) {
					if (extract <= 0) {
						DestroyImmediate (icon.gameObject);
						dynamicIcons.Remove (icon);
						i--;
					}
					needsExtractIcon = false;
				} else if (icon.type == DynamicIcon.Type.INMUNETOFATE) {
					if (!immuneToFate) {
						DestroyImmediate (icon.gameObject);
						dynamicIcons.Remove (icon);
						i--;
					}
					needsImmuneIcon = false;
				} else if (icon.type == DynamicIcon.Type.TRANSPORT) {
					if (transport <= 0) {
						DestroyImmediate (icon.gameObject);
						dynamicIcons.Remove (icon);
						i--;
					}
					needsTransportIcon = false;
				}
			}

			if (needsExtractIcon && extract > 0) {
				addIcon (DynamicIcon.Type.EXTRACT);
			}
			if (needsImmuneIcon && immuneToFate) {
				addIcon (DynamicIcon.Type.INMUNETOFATE);
			}
			if (needsTransportIcon && transport > 0) {
				addIcon (DynamicIcon.Type.TRANSPORT);
			}

			//colocamos los iconos de tres en tres
			int row = 0;
			int column = 0;
			foreach (DynamicIcon icon in dynamicIcons) {
				// Icons fill three rows along z in the first column (x 0.42), then move to the
				// second column (x 0.26); the fourth icon lands at (0.26, 1, -0.05).
				icon.transform.localPosition = new Vector3 (0.42f - column * 0.16f, 1f, -0.05f + row * 0.16f);
				row++;
				if (row == 3) {
					row = 0;
					column = 1;
				}
			}
		} else {
			// Out of play, every icon is destroyed and the list is emptied.
			for (int i = 0; i < dynamicIcons.Count; i++) {
				Destroy (dynamicIcons[i].gameObject);
				dynamicIcons.Remove (dynamicIcons[i]);
				i--;
			}
		}
	}

	private void addIcon(DynamicIcon.Type iconType){
		// New icons are parented to the card at the first slot, and UpdateUnitIcons moves them to
		// their final place.
		DynamicIcon icon = (DynamicIcon)Instantiate (dynamicIconPrefab, new Vector3 (0f, 0f, 0f), transform.rotation);
		icon.type = iconType;
		icon.parentCard = this;
		icon.transform.parent = transform;
		icon.transform.localPosition = new Vector3 (0.42f, 1f, -0.05f);
		dynamicIcons.Add (icon);
	}

	/// <summary>
	/// Marks the unit damaged, sends the flag from the master client, and returns the current
	/// armor.
	/// </summary>
	public override int damage ()
	{
		base.damage ();
		damaged = true;
		if (networkmanagergame.isMasterClient ()) {
			networkmanagergame.setCurrentDamagedUnit (cardID, damaged);
		}
		return armor;
	}

	/// <summary>
	/// Clears the flag without calling the base method.
	/// </summary>
	public override void undamage ()
	{
		damaged = false;
		if (networkmanagergame.isMasterClient ()) {
			networkmanagergame.setCurrentDamagedUnit (cardID, damaged);
		}
	}

	/// <summary>
	/// The steps run in order: leave the location, report place -1 from the master client, leave
	/// cardsInPlay, destroy each attachment through the owner's destroyAction, then run the base
	/// return.
	/// </summary>
	public override void returnToItsOwnerHand ()
	{
		if (place != null) {
			place.removeUnitHere (this);
		}
		place = null;
		if (networkmanagergame.isMasterClient ()) {
			networkmanagergame.setPlaceUnit (cardID, -1);
		}
		player.cardsInPlay.Remove (this);

		foreach (Card attachment in attachments) {
			player.destroyAction.perform (attachment);
		}
		base.returnToItsOwnerHand ();
	}

	public override void resetToInitialState ()
	{
		base.resetToInitialState ();
		damaged = false;
	}

	public List<Weapon> getWeapons(){
		// A new list is built each call, so callers can change it without touching attachments.
		List<Weapon> weapons = new List<Weapon> ();
		foreach (Card attachment in attachments) {
			if (attachment.type == Card.Type.WEAPON) {
				weapons.Add ((Weapon)attachment);
			}
		}
		return weapons;
	}
}
