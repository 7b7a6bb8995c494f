/*
 * Models a location card on the board that holds each player's units in a zone of its own and
 * works out that location's per-player extraction and battle numbers. Init builds the two unit
 * zones as children of the card and, on networked clients, registers them with the network
 * manager. The extraction, force, fate and casualty getters share one pattern. Each sums the
 * player's modifier types from getModifiers, caps the total by every matching limit modifier, then
 * floors it at zero. The battle-panel getters compute live previews before a given TurnHelper
 * combat step, and from that step on they return the stored per-player fields instead.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class Location : Card
{
    /// <summary>
    /// Only equality of this value matters in the shown code: isSameFlank compares it between two
    /// locations.
    /// </summary>
    public enum Flank
    {
        CENTER,
        RIGHT,
        LEFT
    }

    public Flank flank;

    /// <summary>
    /// reset clears battledThisTurn and extracted at end of turn; battleHere is not touched there.
    /// </summary>
    public bool battleHere;
    public bool battledThisTurn;
    public bool extracted;

    /// <summary>
    /// Stored fate per player; from COMMANDSTEP on, getBattlePanelFate returns these values instead
    /// of recomputing them.
    /// </summary>
    public int fatePlayer1;
    public int fatePlayer2;
    /// <summary>
    /// Stored force per player; getCasualties reads these, and so does getBattlePanelForce from
    /// FIRSTNYIELDSTEP on.
    /// </summary>
    public int forcePlayer1;
    public int forcePlayer2;
    public bool forceModifiersPlayer1Applied;
    public bool forceModifiersPlayer2Applied;
    public int damagePlayer1;
    public int damagePlayer2;
    /// <summary>
    /// Subtracted from that player's casualties in getCasualties; reset sets both back to zero at
    /// end of turn.
    /// </summary>
    public int cardsDiscardedForDamagePl1;
    public int cardsDiscardedForDamagePl2;
    public bool damageModifiersPlayer1Applied;
    public bool damageModifiersPlayer2Applied;

    /// <summary>
    /// Per-turn counters that reset sets back to zero at end of turn.
    /// </summary>
    public int unitsSummonedThisTurnPlayer1;
    public int unitsSummonedThisTurnPlayer2;

    /// <summary>
    /// Created in Init and enumerated elsewhere as Unit, so any other kind of Card in these zones
    /// would fail the cast in getUnitsPlayer and the foreach loops.
    /// </summary>
    public Zone unitsHerePlayer1;
    public Zone unitsHerePlayer2;

    public override void Init()
    {
        base.Init();

        // The desired position, rotation and scale start equal to the card's current transform.
        this.isInPlay = true;
        this.desiredPosition = this.transform.position;
        this.desiredRotation = this.transform.rotation;
        this.desiredScale = this.transform.localScale;

        // This branch runs unless this client is a non-master client in a room; the else branch
        // always gives both zones ids and registers them.
        if (!networkmanagergame.isNonMasterClientInRoom())
        {
            // The outer check has already excluded non-master clients in a room, so this holds
            // only when the client is not the master client; the zone is then created with no id
            // and no registration.
            if (!networkmanagergame.isMasterClient() && !networkmanagergame.isNonMasterClientInRoom())
                this.unitsHerePlayer1 = (Zone)Instantiate(zonePrefab, new Vector3(0f, 0f, -1f), Quaternion.Euler(0f, 0f, 0f));
            else
            {
                // On the master client the zone gets an id of cardID plus "Player1" and is
                // registered through addLocationZone.
                this.unitsHerePlayer1 = (Zone)Instantiate(zonePrefab, new Vector3(0f, 0f, -1f), Quaternion.Euler(0f, 0f, 0f));
                this.unitsHerePlayer1.networkmanagergame = networkmanagergame;
                this.unitsHerePlayer1.id = this.cardID + "Player1";
                this.networkmanagergame.addLocationZone(this.unitsHerePlayer1);
            }

            // Player1's units sit at local z -1.1, laid from the top in straight order; Player2's
            // zone mirrors this at z 1.1, laid from the bottom in reverse order.
            this.unitsHerePlayer1.transform.localPosition = new Vector3(0f, 0f, -1.1f);
            this.unitsHerePlayer1.type = Zone.Type.VERTICAL;
            this.unitsHerePlayer1.verticalAlignment = Zone.VerticalAlignment.Top;
            this.unitsHerePlayer1.layingType = Zone.LayingType.STRAIGHT;
            this.unitsHerePlayer1.horizontalAlignment = Zone.HorizontalAlignment.Center;
            this.unitsHerePlayer1.faceUp = true;
            this.unitsHerePlayer1.elementSize = 2;
            this.unitsHerePlayer1.setParent(this);
            this.unitsHerePlayer1.minSpaceBetweenElements = 0.8f;
            this.unitsHerePlayer1.cardsSeparation = 1.2f;
            this.unitsHerePlayer1.gameObject.name = "unitsHerePlayer1";

            // Same network split as for Player1; only the master-client path assigns the id cardID
            // plus "Player2" and registers the zone.
            if (!networkmanagergame.isMasterClient() && !networkmanagergame.isNonMasterClientInRoom())
                this.unitsHerePlayer2 = (Zone)Instantiate(zonePrefab, new Vector3(0f, 0f, 1f), Quaternion.Euler(0f, 0f, 0f));
            else
            {
                this.unitsHerePlayer2 = (Zone)Instantiate(zonePrefab, new Vector3(0f, 0f, 1f), Quaternion.Euler(0f, 0f, 0f));
                this.unitsHerePlayer2.id = this.cardID + "Player2";
                this.unitsHerePlayer2.networkmanagergame = networkmanagergame;
                this.networkmanagergame.addLocationZone(this.unitsHerePlayer2);
            }

            this.unitsHerePlayer2.transform.localPosition = new Vector3(0f, 0f, 1.1f);
            this.unitsHerePlayer2.type = Zone.Type.VERTICAL;
            this.unitsHerePlayer2.verticalAlignment = Zone.VerticalAlignment.Bottom;
            this.unitsHerePlayer2.layingType = Zone.LayingType.REVERSE;
            this.unitsHerePlayer2.horizontalAlignment = Zone.HorizontalAlignment.Center;
            this.unitsHerePlayer2.faceUp = true;
            this.unitsHerePlayer2.elementSize = 2;
            this.unitsHerePlayer2.setParent(this);
            this.unitsHerePlayer2.minSpaceBetweenElements = 0.8f;
            this.unitsHerePlayer2.cardsSeparation = 1.2f;
            this.unitsHerePlayer2.gameObject.name = "unitsHerePlayer2";
        }
        else
        {
            // A non-master client in a room always registers both zones under the same
            // cardID-based ids as the master client and gives them the same layout.
            this.unitsHerePlayer1 = (Zone)Instantiate(zonePrefab, new Vector3(0f, 0f, 1f), Quaternion.Euler(0f, 0f, 0f));
            this.unitsHerePlayer1.id = this.cardID + "Player1";
            this.unitsHerePlayer1.networkmanagergame = networkmanagergame;
            this.networkmanagergame.addLocationZone(this.unitsHerePlayer1);

            this.unitsHerePlayer1.transform.localPosition = new Vector3(0f, 0f, -1.1f);
            this.unitsHerePlayer1.type = Zone.Type.VERTICAL;
            this.unitsHerePlayer1.verticalAlignment = Zone.VerticalAlignment.Top;
            this.unitsHerePlayer1.layingType = Zone.LayingType.STRAIGHT;
            this.unitsHerePlayer1.horizontalAlignment = Zone.HorizontalAlignment.Center;
            this.unitsHerePlayer1.faceUp = true;
            this.unitsHerePlayer1.elementSize = 2;
            this.unitsHerePlayer1.setParent(this);
            this.unitsHerePlayer1.minSpaceBetweenElements = 0.8f;
            this.unitsHerePlayer1.cardsSeparation = 1.2f;
            this.unitsHerePlayer1.gameObject.name = "unitsHerePlayer1";

            this.unitsHerePlayer1.setParent(this);

            this.unitsHerePlayer2 = (Zone)Instantiate(zonePrefab, new Vector3(0f, 0f, 1f), Quaternion.Euler(0f, 0f, 0f));
            this.unitsHerePlayer2.id = this.cardID + "Player2";
            this.unitsHerePlayer2.networkmanagergame = networkmanagergame;
            this.networkmanagergame.addLocationZone(this.unitsHerePlayer2);

            this.unitsHerePlayer2.transform.localPosition = new Vector3(0f, 0f, 1.1f);
            this.unitsHerePlayer2.type = Zone.Type.VERTICAL;
            this.unitsHerePlayer2.verticalAlignment = Zone.VerticalAlignment.Bottom;
            this.unitsHerePlayer2.layingType = Zone.LayingType.REVERSE;
            this.unitsHerePlayer2.horizontalAlignment = Zone.HorizontalAlignment.Center;
            this.unitsHerePlayer2.faceUp = true;
            this.unitsHerePlayer2.elementSize = 2;
            this.unitsHerePlayer2.setParent(this);
            this.unitsHerePlayer2.minSpaceBetweenElements = 0.8f;
            this.unitsHerePlayer2.cardsSeparation = 1.2f;
            this.unitsHerePlayer2.gameObject.name = "unitsHerePlayer2";

            this.unitsHerePlayer2.setParent(this);
        }
    }

    /// <summary>
    /// Starts at 1, adds the player's extract modifiers, then adds the highest extract among that
    /// player's units, then applies the limits and floors at 0. Example: modifiers total +2 and
    /// units have extract 1 and 3, giving 1+2+3=6; a limit modifier of 4 brings this to 4.
    /// </summary>
    public virtual int getEssenceToExtract(bool firstPlayer)
    {
        int essence = 1;

        if (firstPlayer)
        {
            foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_EXTRACTMODIFIERPL1, Card.StatModifierType.LOCATION_UEOT_EXTRACTMODIFIERPL1 }))
            {
                essence = essence + statModifier.intModifier;
            }
        }
        else
        {
            foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_EXTRACTMODIFIERPL2, Card.StatModifierType.LOCATION_UEOT_EXTRACTMODIFIERPL2 }))
            {
                essence = essence + statModifier.intModifier;
            }
        }

        // Only the single highest unit extract counts. Because g starts at 0, an empty zone or
        // negative extract values add nothing.
        int g = 0;

        if (firstPlayer)
        {
            foreach (Unit unit in this.unitsHerePlayer1)
            {
                if (unit.extract > g)
                    g = unit.extract;
            }
        }
        else
        {
            foreach (Unit unit in this.unitsHerePlayer2)
            {
                if (unit.extract > g)
                    g = unit.extract;
            }
        }
        essence = essence + g;

        // Each limit modifier acts as a ceiling, so when there are several the lowest one wins;
        // limits apply only after all additions.
        if (firstPlayer)
        {
            foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_EXTRACTMODIFIERPL1_LIMIT, Card.StatModifierType.LOCATION_UEOT_EXTRACTMODIFIERPL1_LIMIT }))
            {
                if (essence > statModifier.intModifier)
                    essence = statModifier.intModifier;
            }
        }
        else
        {
            foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_EXTRACTMODIFIERPL2_LIMIT, Card.StatModifierType.LOCATION_UEOT_EXTRACTMODIFIERPL2_LIMIT }))
            {
                if (essence > statModifier.intModifier)
                    essence = statModifier.intModifier;
            }
        }

        // Modifiers can push the total negative, so it is floored at zero.
        if (essence < 0)
            essence = 0;

        return essence;
    }

    /// <summary>
    /// True for a different location on the same flank. A location compared with itself returns
    /// false, as decided by Equals.
    /// </summary>
    public bool isSameFlank(Location location)
    {
        return (this.flank == location.flank && !this.Equals(location));
    }

    /// <summary>
    /// Needs a positive essence yield, at least one of the player's units here and no opposing
    /// units. If neither side has units here, neither player can extract.
    /// </summary>
    public bool canExtract(bool isFirstPlayer)
    {
        if (this.getEssenceToExtract(isFirstPlayer) > 0)
        {
            if (isFirstPlayer)
            {
                if (unitsHerePlayer1.Count > 0 && unitsHerePlayer2.Count == 0)
                    return true;
            }
            else if (unitsHerePlayer2.Count > 0 && unitsHerePlayer1.Count == 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Base locations cause no attrition; subclasses may override this.
    /// </summary>
    public virtual int getAttrition(bool firstPlayer)
    {
        return 0;
    }

    /// <summary>
    /// Casualties for a player are opponent force minus own force minus the cards that player
    /// discarded for damage, plus damage modifiers, capped by limits and floored at 0. Example:
    /// forcePlayer2=7, forcePlayer1=4 and 1 card discarded give 2; a +1 modifier makes 3; a limit
    /// of 2 brings it to 2.
    /// </summary>
    public virtual int getCasualties(bool firstPlayer)
    {
        int casualties = 0;

        if (firstPlayer)
        {
            casualties += forcePlayer2;
            casualties -= forcePlayer1;
            casualties -= cardsDiscardedForDamagePl1;

            foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_DAMAGEPL1, Card.StatModifierType.LOCATION_UEOT_DAMAGEPL1, Card.StatModifierType.LOCATION_CC_DAMAGEPL1}))
            {
                casualties = casualties + statModifier.intModifier;
            }

            foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_DAMAGEPL1_LIMIT, Card.StatModifierType.LOCATION_UEOT_DAMAGEPL1_LIMIT, Card.StatModifierType.LOCATION_CC_DAMAGEPL1_LIMIT}))
            {
                if (casualties > statModifier.intModifier)
                    casualties = statModifier.intModifier;
            }

            if (casualties < 0)
                casualties = 0;
        }
        else
        {
            casualties += forcePlayer1;
            casualties -= forcePlayer2;
            casualties -= cardsDiscardedForDamagePl2;

            foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_DAMAGEPL2, Card.StatModifierType.LOCATION_UEOT_DAMAGEPL2, Card.StatModifierType.LOCATION_CC_DAMAGEPL2}))
            {
                casualties = casualties + statModifier.intModifier;
            }

            foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_DAMAGEPL2_LIMIT, Card.StatModifierType.LOCATION_UEOT_DAMAGEPL2_LIMIT, Card.StatModifierType.LOCATION_CC_DAMAGEPL2_LIMIT}))
            {
                if (casualties > statModifier.intModifier)
                    casualties = statModifier.intModifier;
            }

            if (casualties < 0)
                casualties = 0;
        }

        return casualties;
    }

    /// <summary>
    /// Casualty value shown on the battle panel. Before LOSSSTEP it is a preview from the forces
    /// passed in, at LOSSSTEP it is the stored-force result of getCasualties, and after that it is
    /// 0.
    /// </summary>
    public virtual int getBattlePanelCasualties(bool firstPlayer, int force, int opponentForce)
    {
        int casualties = 0;

        // These comparisons rely on the declaration order of TurnHelper.CombatStep.
        if (TurnHelper.combatStep < TurnHelper.CombatStep.LOSSSTEP)
        {
            if (firstPlayer)
            {
                // Unlike getCasualties, the preview does not subtract cards discarded for damage.
                casualties += (opponentForce - force);

                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_DAMAGEPL1, Card.StatModifierType.LOCATION_UEOT_DAMAGEPL1, Card.StatModifierType.LOCATION_CC_DAMAGEPL1}))
                {
                    casualties = casualties + statModifier.intModifier;
                }

                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_DAMAGEPL1_LIMIT, Card.StatModifierType.LOCATION_UEOT_DAMAGEPL1_LIMIT, Card.StatModifierType.LOCATION_CC_DAMAGEPL1_LIMIT}))
                {
                    if (casualties > statModifier.intModifier)
                        casualties = statModifier.intModifier;
                }

                if (casualties < 0)
                    casualties = 0;
            }
            else
            {
                // casualties is still 0 here, so this comes to opponentForce minus force, the same
                // start as the first player's branch.
                casualties += (casualties + (opponentForce - force));

                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_DAMAGEPL2, Card.StatModifierType.LOCATION_UEOT_DAMAGEPL2, Card.StatModifierType.LOCATION_CC_DAMAGEPL2}))
                {
                    casualties = casualties + statModifier.intModifier;
                }

                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                Card.StatModifierType.LOCATION_DAMAGEPL2_LIMIT, Card.StatModifierType.LOCATION_UEOT_DAMAGEPL2_LIMIT, Card.StatModifierType.LOCATION_CC_DAMAGEPL2_LIMIT}))
                {
                    if (casualties > statModifier.intModifier)
                        casualties = statModifier.intModifier;
                }

                if (casualties < 0)
                    casualties = 0;
            }
        }
        else if (TurnHelper.combatStep == TurnHelper.CombatStep.LOSSSTEP)
        {
            // From LOSSSTEP on, the stored forcePlayer1/forcePlayer2 values drive the result
            // instead of the forces passed in.
            casualties = this.getCasualties(firstPlayer);
        }
        else
        {
            return 0;
        }

        return casualties;
    }

    /// <summary>
    /// Before COMMANDSTEP, fate is built only from this location's fate modifiers for the player,
    /// starting at 0, capped by limits and floored at 0; from then on the stored fatePlayer1 or
    /// fatePlayer2 is returned as is.
    /// </summary>
    public int getBattlePanelFate(bool firstPlayer)
    {
        int fate = 0;

        if (TurnHelper.combatStep < TurnHelper.CombatStep.COMMANDSTEP)
        {
            if (firstPlayer)
            {
                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                    Card.StatModifierType.LOCATION_UEOT_FATEPL1, Card.StatModifierType.LOCATION_FATEPL1, Card.StatModifierType.LOCATION_CC_FATEPL1}))
                {
                    fate = fate + statModifier.intModifier;
                }

                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                    Card.StatModifierType.LOCATION_FATEPL1_LIMIT, Card.StatModifierType.LOCATION_UEOT_FATEPL1_LIMIT, Card.StatModifierType.LOCATION_CC_FATEPL1_LIMIT}))
                {
                    if (fate > statModifier.intModifier)
                        fate = statModifier.intModifier;
                }

                if (fate < 0)
                    fate = 0;
            }
            else
            {
                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                    Card.StatModifierType.LOCATION_UEOT_FATEPL2, Card.StatModifierType.LOCATION_FATEPL2, Card.StatModifierType.LOCATION_CC_FATEPL2}))
                {
                    fate = fate + statModifier.intModifier;
                }

                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                    Card.StatModifierType.LOCATION_FATEPL2_LIMIT, Card.StatModifierType.LOCATION_UEOT_FATEPL2_LIMIT, Card.StatModifierType.LOCATION_CC_FATEPL2_LIMIT}))
                {
                    if (fate > statModifier.intModifier)
                        fate = statModifier.intModifier;
                }

                if (fate < 0)
                    fate = 0;
            }
        }
        else
        {
            // Stored values are returned without limits or a floor applied.
            if (firstPlayer)
                return fatePlayer1;
            else
                return fatePlayer2;
        }

        return fate;
    }

    /// <summary>
    /// Before FIRSTNYIELDSTEP, force is the given fate plus the sum of the player's unit forces
    /// plus force modifiers, capped and floored at 0. Example: fate 2, units with force 3 and 4,
    /// and a -1 modifier give 8; a limit of 6 gives 6. From that step on, the stored forcePlayer1
    /// or forcePlayer2 is used.
    /// </summary>
    public int getBattlePanelForce(bool firstPlayer, int fate)
    {
        int force = 0;

        if (TurnHelper.combatStep < TurnHelper.CombatStep.FIRSTNYIELDSTEP)
        {
            force += fate;

            // Unlike extraction, every unit's force counts here, not only the highest.
            foreach (Unit unit in this.getUnitsPlayer(firstPlayer))
            {
                force += unit.force;
            }

            if (firstPlayer)
            {
                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                    Card.StatModifierType.LOCATION_FORCEPL1, Card.StatModifierType.LOCATION_UEOT_FORCEPL1, Card.StatModifierType.LOCATION_CC_FORCEPL1}))
                {
                    force = force + statModifier.intModifier;
                }

                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                    Card.StatModifierType.LOCATION_FORCEPL1_LIMIT, Card.StatModifierType.LOCATION_UEOT_FORCEPL1_LIMIT, Card.StatModifierType.LOCATION_CC_FORCEPL1_LIMIT}))
                {
                    if (force > statModifier.intModifier)
                        force = statModifier.intModifier;
                }

                if (force < 0)
                    force = 0;
            }
            else
            {
                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                    Card.StatModifierType.LOCATION_FORCEPL2, Card.StatModifierType.LOCATION_UEOT_FORCEPL2, Card.StatModifierType.LOCATION_CC_FORCEPL2}))
                {
                    force = force + statModifier.intModifier;
                }

                foreach (Card.StatModifier statModifier in this.getModifiers(new List<Card.StatModifierType>() {
                    Card.StatModifierType.LOCATION_FORCEPL2_LIMIT, Card.StatModifierType.LOCATION_UEOT_FORCEPL2_LIMIT, Card.StatModifierType.LOCATION_CC_FORCEPL2_LIMIT}))
                {
                    if (force > statModifier.intModifier)
                        force = statModifier.intModifier;
                }

                if (force < 0)
                    force = 0;
            }
        }
        else
        {
            // The fate argument is ignored once the stored force is used.
            if (firstPlayer)
                force = forcePlayer1;
            else
                force = forcePlayer2;
        }

        return force;
    }

    /// <summary>
    /// Returns the wider of the two unit zones by total horizontal size; a tie returns Player2's
    /// zone, and null comes back if either zone has not been created yet.
    /// </summary>
    public override Zone getHorizontalZone()
    {
        if (this.unitsHerePlayer1 != null && this.unitsHerePlayer2 != null)
        {
            if (this.unitsHerePlayer1.getTotalHorizontalSize() > this.unitsHerePlayer2.getTotalHorizontalSize())
                return this.unitsHerePlayer1;
            else
                return this.unitsHerePlayer2;
        }
        return null;
    }

    /// <summary>
    /// Copies the player's zone cards into a new list, so changing the list does not change the
    /// zone; each card is cast to Unit and would throw if it were not one.
    /// </summary>
    public List<Unit> getUnitsPlayer(bool firstPlayer)
    {
        List<Unit> unitlist = new List<Unit>();

        if (firstPlayer)
        {
            foreach (Card card in this.unitsHerePlayer1.getCards())
            {
                unitlist.Add((Unit)card);
            }
        }
        else
        {
            foreach (Card card in this.unitsHerePlayer2.getCards())
            {
                unitlist.Add((Unit)card);
            }
        }

        return unitlist;
    }

    /// <summary>
    /// Base locations are never adjacent to anything; subclasses may override this.
    /// </summary>
    public virtual bool isAdjacent(Location location)
    {
        return false;
    }

    /// <summary>
    /// Tries both zones, so the caller need not know which side the unit belongs to.
    /// </summary>
    public void removeUnitHere(Unit unit)
    {
        this.unitsHerePlayer1.Remove((Card)unit);
        this.unitsHerePlayer2.Remove((Card)unit);
    }

    /// <summary>
    /// Beyond the base reset, end of turn clears the battle and extraction flags, the discard
    /// counts and the summon counters. Stored force, fate and damage values stay as they are here.
    /// </summary>
    public override void reset(bool endOfTurn, bool firstPlayer)
    {
        base.reset(endOfTurn, firstPlayer);
        if (endOfTurn)
        {
            this.battledThisTurn = false;
            this.extracted = false;
            this.cardsDiscardedForDamagePl2 = 0;
            this.cardsDiscardedForDamagePl1 = 0;

            unitsSummonedThisTurnPlayer1 = 0;
            unitsSummonedThisTurnPlayer2 = 0;
        }
    }

    /// <summary>
    /// Removes every modifier of the given player whose type is at or after LOCATION_FORCEPL1 in
    /// StatModifierType order, so which modifiers count as combat modifiers depends on that enum's
    /// declaration order.
    /// </summary>
    public void removeCurrentCombatModifiers(bool firstPlayer)
    {
        int i = 0;
        while (i < this.statModifiers.Count)
        {
            StatModifier statModifier = this.statModifiers[i];
            // The index advances only when nothing is removed, because a removal shifts the next
            // element into slot i.
            if (statModifier.type >= Card.StatModifierType.LOCATION_FORCEPL1 && statModifier.firstPlayer == firstPlayer)
            {
                this.statModifiers.Remove(statModifier);
            }
            else
            {
                i++;
            }
        }
    }
}
