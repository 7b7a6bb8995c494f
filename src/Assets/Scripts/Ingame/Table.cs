/*
 * Sets up and runs the match table scene. It resets shared turn and stat state, loads the starting
 * board from an XML text resource chosen by the game type, and then drives per-frame presentation.
 * Start picks the resource and launches one of two coroutines: LoadPresetMatch fills both players'
 * zones, piles and turn state, while LoadSkirmish fills only the opponent's side and deck and then
 * sets GameHelper.skirmishLoaded. Update reads the static TurnHelper state every frame to swap
 * music, tint the table and light, and report combat strength differences to PlayerStats. OnGUI
 * offers a debug-only cheat window, and the static challenge fields must be filled through
 * setChallengeToLoad before this scene's Start reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Depends on inspector wiring: activePlayer must really be a FirstPlayerLogic, because both
/// loaders cast it, and opponent must be assigned, because Awake takes the network manager from it.
/// </summary>
public class Table : MonoBehaviour
{
    /// <summary>
    /// Whatever the inspector holds here is overwritten in Awake. Start, drawGUI and LoadSkirmish
    /// ask it whether this instance is the master client or a non-master client.
    /// </summary>
    public NetworkManagerGame networkmanagergame;
    /// <summary>
    /// XML text loaded in Start from Resources. Both loaders parse its text, so it has to be
    /// assigned before either coroutine takes its first step.
    /// </summary>
    private TextAsset presetMatch;
    public SmartPlayer activePlayer;
    public SmartPlayer opponent;
    /// <summary>
    /// Table locations indexed by location id. The preset loader indexes it with ids read from the
    /// XML, and LoadSkirmish assumes that indices 0 to 5 exist.
    /// </summary>
    public Zone locations;
    public Light directionalLight;
    /// <summary>
    /// Resource name under the Presets folder, used for preset and tutorial games; a value of X
    /// loads Presets/X.
    /// </summary>
    public string textAssetName = string.Empty;
    public GameObject cardPrefab;
    public AudioClip battleMusic;
    /// <summary>
    /// Starts true so that the first frame without combat, once the menu clip is ready, stops and
    /// restarts the regular track and then clears the flag.
    /// </summary>
    private bool playingBattleMusic = true;
    public LobbyMenu gamemenu;
    public GameObject tableModel;
    /// <summary>
    /// Working tint for combat. setNormalColor copies the current normal tint into it on every
    /// non-combat frame, so fading into battle starts from whatever shade the table already has.
    /// </summary>
    private Color battleColor;
    /// <summary>
    /// Starts at white with alpha 1. setBattleColor overwrites it with the battle tint, so leaving
    /// combat fades back up from the darkest shade reached.
    /// </summary>
    private Color normalColor = new Color(1.0F, 1.0F, 1.0F);

    private bool playOnInigame;

    void Awake()
    {
        // Clears static turn and player statistics left over from any earlier match. Awake runs
        // before any Start, so the loaders and Update begin from this reset state.
        TurnHelper.reset();
        PlayerStats.reset();

        // Requires opponent to be assigned, since the manager reference is taken from it rather
        // than from this component's own field.
        networkmanagergame = opponent.networkmanagergame;
    }
	
	void Start ()
    {
        // On a non-master client the opponent's hand and shown cards become camera-relative
        // instead of the active player's, and the directional light is rotated to a fixed angle.
        if (networkmanagergame.isNonMasterClientInRoom())
        {
            opponent.hand.relativeToCamera = true;
            activePlayer.hand.relativeToCamera = false;

            opponent.showCards.relativeToCamera = true;
            activePlayer.showCards.relativeToCamera = false;

            directionalLight.transform.rotation = Quaternion.Euler(61, 0, 0);
        }

        // The three game-type checks are separate ifs, but a single gameType value can match only
        // one of them. Preset and tutorial games share the Presets folder and the same coroutine.
        if (GameHelper.gameType == GameHelper.GameType.PRESET || GameHelper.gameType == GameHelper.GameType.TUTORIAL)
        {
            Debug.Log("Loading preset or tutorial: " + textAssetName);

            presetMatch = (TextAsset)Resources.Load("Presets/" + textAssetName);
            // The coroutine is started by its name as a string, so Unity looks the method up at
            // run time. Renaming LoadPresetMatch without updating this string would stop the load
            // from starting.
            StartCoroutine("LoadPresetMatch");
        }
        if (GameHelper.gameType == GameHelper.GameType.CHALLENGE)
        {
            // challengeScript is static and is filled only by setChallengeToLoad, so that call has
            // to happen before this scene starts. If it has not, the null script concatenates as
            // empty and the path becomes just Challenges/.
            Debug.Log("Loading challenge: " + challengeScript);

            // Challenges reuse the preset parser. That parser also fills challengeInfo and, at its
            // end, marks both players' initial action as performed for this game type.
            presetMatch = (TextAsset)Resources.Load("Challenges/" + challengeScript);
            StartCoroutine("LoadPresetMatch");
        }
        if (GameHelper.gameType == GameHelper.GameType.SKIRMISH)
        {
            Debug.Log("Loading skirmish: " + GameHelper.skirmishName);
            // The skirmish resource name comes from GameHelper rather than from this component's
            // fields.
            presetMatch = (TextAsset)Resources.Load("Skirmish/" + GameHelper.skirmishName);

            // Unlike the other loads, this one is started with the IEnumerator itself, so the
            // method is bound at compile time.
            StartCoroutine(LoadSkirmish());
        }

        // Width divided by height. For example, 1024x768 gives about 1.33, which is under 1.4 and
        // narrows both hands, while 1920x1080 gives about 1.78 and keeps the default spacing.
        float ratio = (float) Screen.width / (float) Screen.height;

        if (ratio < 1.4)
        {
            // Limits how far the cards in each hand spread on narrower screens; the same value is
            // applied to both hands.
            activePlayer.hand.maxSpace = 3.4F;
            opponent.hand.maxSpace = 3.4F;
        }
    }
	
	void Update ()
    {
        // Switches to battle music once when a combat step begins. The flag stops PlayOneShot from
        // firing again on every later frame of the same combat.
        if (TurnHelper.combatStep != TurnHelper.CombatStep.NONE && !playingBattleMusic)
        {
            // The regular track is stopped first so that the one-shot battle clip plays alone on
            // the menu's audio source.
            gamemenu.audio.Stop();
            gamemenu.audio.PlayOneShot(battleMusic);
            playingBattleMusic = true;
        }
        // Returns to the regular track when combat ends, but only once the source's clip reports
        // it is ready, so this can wait several frames. Because of the flag's initial value, it
        // also fires early in the match.
        if (gamemenu.audio.clip.isReadyToPlay && playingBattleMusic && TurnHelper.combatStep == TurnHelper.CombatStep.NONE)
        {
            playingBattleMusic = false;
            gamemenu.audio.Stop();
            gamemenu.audio.Play();
        }

        // The table tint moves one step per frame toward the battle or the normal shade, so the
        // fade speed depends on the frame rate.
        if (TurnHelper.combatStep != TurnHelper.CombatStep.NONE)
        {
            setBattleColor();
        }
        else
        {
            setNormalColor();
        }

        // During the production, pool and draw phases, or while both players act, red and green
        // rise by 0.025 per frame back toward full while blue stays at 1. Starting from 0.8, this
        // takes 8 frames.
        if(TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE || TurnHelper.phase == TurnHelper.Phase.POOLPHASE || TurnHelper.phase == TurnHelper.Phase.DRAWPHASE ||
            TurnHelper.turn == TurnHelper.Turn.BOTHPLAYERSTURN)
        {
            if (directionalLight.color.r < 1.0F)
            {
                directionalLight.color = new Color(directionalLight.color.r + 0.025F, directionalLight.color.g + 0.025F, 1.0F);
            }
        }
        else
        {
            // In the remaining phases the light dims when the current turn belongs to the player
            // without initiative, and brightens otherwise.
            if ((TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN) ||
            (TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN))
            {
                // Dimming stops once red is no longer above 0.8: from 1.0 it goes to 0.975, then
                // 0.95, and so on, taking about 8 frames to reach the floor.
                if (directionalLight.color.r > 0.8)
                {
                    directionalLight.color = new Color(directionalLight.color.r - 0.025F, directionalLight.color.g - 0.025F, 1.0F);
                }
            }
            else
            {
                if (directionalLight.color.r < 1.0F)
                {
                    directionalLight.color = new Color(directionalLight.color.r + 0.025F, directionalLight.color.g + 0.025F, 1.0F);
                }
            }
        }

        // Combat difference tracking applies only to skirmish and multiplayer games, and only
        // while a combat location is set.
        if (GameHelper.gameType == GameHelper.GameType.SKIRMISH || GameHelper.gameType == GameHelper.GameType.MULTIPLAYER)
        {
            // This block runs on every frame spent in this step, so the same difference is
            // reported to PlayerStats repeatedly.
            if (TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5 && GameHelper.combatLocation != null)
            {
                // Each side's chosen fate panel index is fetched from the combat location, passing
                // activePlayer.firstPlayer for one side and its negation for the other.
                int indexFirstPlayer = GameHelper.combatLocation.getBattlePanelFate(activePlayer.firstPlayer);
                int indexSecondPlayer = GameHelper.combatLocation.getBattlePanelFate(!activePlayer.firstPlayer);

                // Each total force is read for the panel index selected just above, with the same
                // side flag, so the index and the side always match.
                int firstPlayerTotalStrength = GameHelper.combatLocation.getBattlePanelForce(activePlayer.firstPlayer, indexFirstPlayer);
                int secondPlayerTotalStrength = GameHelper.combatLocation.getBattlePanelForce(!activePlayer.firstPlayer, indexSecondPlayer);

                // The positive difference goes to PlayerStats with true when the side named by
                // activePlayer.firstPlayer is stronger, and with false otherwise. For example, 7
                // against 4 reports 3 with true, and 4 against 7 reports 3 with false. Equal
                // totals report nothing.
                if (firstPlayerTotalStrength > secondPlayerTotalStrength)
                {
                    PlayerStats.maxCombatDiferenceThisTurn(firstPlayerTotalStrength - secondPlayerTotalStrength, true);
                }
                else if (secondPlayerTotalStrength > firstPlayerTotalStrength)
                {
                    PlayerStats.maxCombatDiferenceThisTurn(secondPlayerTotalStrength - firstPlayerTotalStrength, false);
                }
            }
        }
    }


    //#######################################
    //LOAD PRESET MATCH FOR EACH PLAYER
    //######################################
    public IEnumerator LoadPresetMatch()
    {
        // Parses the preset XML and builds the whole board for both players, yielding one frame
        // after each unit it creates. The cast throws unless activePlayer is a FirstPlayerLogic.
        // startLocations must run first because later steps index locations by id.
        FirstPlayerLogic firstPlayer = (FirstPlayerLogic) activePlayer;   
        firstPlayer.startLocations();
        // Both decks are emptied so that only the reserve entries from the XML end up in them.
        activePlayer.mainDeck.Clear();
        opponent.mainDeck.Clear();

        // These hold parser state across sibling tags. A script name is remembered until the
        // following player tag creates the card, and groundUnit stays set so that nested assets,
        // weapons and aboard cards can attach to it.
        string unitScript = null, gearScript = null, weaponScript = null, onboardUnitScript = null;
        int locationID = 0;
        Unit groundUnit = null;
        GroundUnit onboardUnit = null;
        Gear gear = null;
        Weapon weapon = null;

        // Nested loops call Read with a tag name to walk the children of that element. Every
        // branch checks isOpeningTag so that a closing tag with the same name does not trigger it
        // again.
        XmlReader reader = new XmlReader(presetMatch.text);

         while (reader.Read())
         {
             // challengeInfo is static, so the text read here stays available after loading. A
             // preset without this tag leaves any earlier value in place.
             if (reader.tagName == "challengeInfo" && reader.isOpeningTag)
             {
                 challengeInfo = reader.content
                 ;
                 print("challengeInfo");
             }

             if (reader.tagName == "turn" && reader.isOpeningTag)
             {
                 while (reader.Read("turn"))
                 {
                     if (reader.isOpeningTag)
                     {
                         // The integer is cast straight to the enum, so the number in the file
                         // must equal the member's underlying value. int.Parse throws on content
                         // that is not a whole number.
                         TurnHelper.turn = (TurnHelper.Turn)int.Parse(reader.content);    
                     }
                 }
             }

             if (reader.tagName == "phase" && reader.isOpeningTag)
             {
                 while (reader.Read("phase"))
                 {
                     if (reader.isOpeningTag)
                     {
                         TurnHelper.phase = (TurnHelper.Phase)int.Parse(reader.content);
                     }
                 }
             }

             // The tag is spelled iniciative in this format, and preset files must use that same
             // spelling for initiative to be set.
             if (reader.tagName == "iniciative" && reader.isOpeningTag)
             {
                 while (reader.Read("iniciative"))
                 {
                     if (reader.isOpeningTag)
                     {
                         TurnHelper.initiative = (TurnHelper.Turn)int.Parse(reader.content);
                     }
                 }
             }

             // Board layout: each location card carries an id, its units and its own assets. The
             // id has to appear before the units and assets that belong to it, since they use the
             // last id read.
             if (reader.tagName == "locations" && reader.isOpeningTag)
             {
                 while(reader.Read("locations"))
                 {
                     if (reader.tagName == "card" && reader.isOpeningTag)
                     {
                         while (reader.Read("card"))
                         {
                             if (reader.tagName == "id" && reader.isOpeningTag)
                             {
                                 // Remembered until the next id tag. A location card without an id
                                 // therefore uses the previous card's id, and the first one uses
                                 // 0.
                                 locationID = int.Parse(reader.content);
                             }

                             if (reader.tagName == "units" && reader.isOpeningTag)
                             {
                                 while (reader.Read("units"))
                                 {
                                     if (reader.tagName == "card" && reader.isOpeningTag)
                                     {
                                         while (reader.Read("card"))
                                         {
                                             // Within a unit card the script tag must come before
                                             // the player tag, since the card is created only when
                                             // the player tag is read.
                                             if (reader.tagName == "script" && reader.isOpeningTag)
                                             {
                                                 unitScript = reader.content;
                                             }

                                             if (reader.tagName == "player" && reader.isOpeningTag)
                                             {
                                                 // Player 1 creates the card through activePlayer and
                                                 // makes it the owner; player 2 does the same through
                                                 // opponent. In both cases the card joins that
                                                 // player's cards in play.
                                                 if (reader.content == "1")
                                                 {
                                                     groundUnit = (Unit)activePlayer.createCard(unitScript);
                                                     activePlayer.cardsInPlay.Add(groundUnit);
                                                     groundUnit.player = activePlayer;
                                                 }
                                                 else if (reader.content == "2")
                                                 {
                                                     groundUnit = (Unit)opponent.createCard(unitScript);
                                                     opponent.cardsInPlay.Add(groundUnit);
                                                     groundUnit.player = opponent;
                                                 }

                                                 groundUnit.isInPlay = true;

                                                 // Yielding after each unit spreads the work across
                                                 // frames, one frame per unit, so a board with 12
                                                 // units takes at least 12 frames to build. Gear,
                                                 // weapon and aboard cards do not yield.
                                                 yield return null;
                                             }

                                             // Attachments nested inside a unit card belong to the
                                             // unit created just before them. Gear cards here
                                             // follow the same script-then-player order.
                                             if (reader.tagName == "assets" && reader.isOpeningTag)
                                             {
                                                 while (reader.Read("assets"))
                                                 {
                                                     if (reader.tagName == "card" && reader.isOpeningTag)
                                                     {
                                                         while (reader.Read("card"))
                                                         {
                                                             if (reader.tagName == "script" && reader.isOpeningTag)
                                                             {
                                                                 gearScript = reader.content;
                                                             }

                                                             if (reader.tagName == "player" && reader.isOpeningTag)
                                                             {
                                                                 if (reader.content == "1")
                                                                 {
                                                                     gear = (Gear)activePlayer.createCard(gearScript);
                                                                     activePlayer.cardsInPlay.Add(gear);
                                                                     gear.player = activePlayer;
                                                                 }
                                                                 else if (reader.content == "2")
                                                                 {
                                                                     gear = (Gear)opponent.createCard(gearScript);
                                                                     opponent.cardsInPlay.Add(gear);
                                                                     gear.player = opponent;

                                                                 }

                                                                 gear.isInPlay = true;
                                                             }
                                                         }
                                                     }

                                                     groundUnit.attachments.Add(gear);
                                                     gear.attachedTo = groundUnit;
                                                 }
                                             }

                                             // Weapons follow the same pattern as assets but are
                                             // cast to Weapon, so the script must name a weapon
                                             // card or the cast throws.
                                             if (reader.tagName == "weapons" && reader.isOpeningTag)
                                             {
                                                 while (reader.Read("weapons"))
                                                 {
                                                     if (reader.tagName == "card" && reader.isOpeningTag)
                                                     {
                                                         while (reader.Read("card"))
                                                         {
                                                             if (reader.tagName == "script" && reader.isOpeningTag)
                                                             {
                                                                 weaponScript = reader.content;
                                                             }

                                                             if (reader.tagName == "player" && reader.isOpeningTag)
                                                             {
                                                                 if (reader.content == "1")
                                                                 {
                                                                     weapon = (Weapon)activePlayer.createCard(weaponScript);
                                                                     activePlayer.cardsInPlay.Add(weapon);
                                                                     weapon.player = activePlayer;
                                                                 }
                                                                 else if (reader.content == "2")
                                                                 {
                                                                     weapon = (Weapon)opponent.createCard(weaponScript);
                                                                     opponent.cardsInPlay.Add(weapon);
                                                                     weapon.player = opponent;
                                                                 }

                                                                 weapon.isInPlay = true;
                                                             }
                                                         }
                                                     }

                                                     groundUnit.attachments.Add(weapon);
                                                     weapon.attachedTo = groundUnit;
                                                 }
                                             }

                                             // Units listed under aboard are created as ground
                                             // units, and they are linked to the carrier only when
                                             // the carrier's subType is AIR.
                                             if (reader.tagName == "aboard" && reader.isOpeningTag)
                                             {
                                                 while (reader.Read("aboard"))
                                                 {
                                                     if (reader.tagName == "card" && reader.isOpeningTag)
                                                     {
                                                         while (reader.Read("card"))
                                                         {
                                                             if (reader.tagName == "script" && reader.isOpeningTag)
                                                             {
                                                                 onboardUnitScript = reader.content;
                                                             }

                                                             if (reader.tagName == "player" && reader.isOpeningTag)
                                                             {
                                                                 if (reader.content == "1")
                                                                 {
                                                                     onboardUnit = (GroundUnit)activePlayer.createCard(onboardUnitScript);
                                                                     activePlayer.cardsInPlay.Add(onboardUnit);
                                                                     onboardUnit.player = activePlayer;
                                                                 }
                                                                 else if (reader.content == "2")
                                                                 {
                                                                     onboardUnit = (GroundUnit)opponent.createCard(onboardUnitScript);
                                                                     opponent.cardsInPlay.Add(onboardUnit);
                                                                     onboardUnit.player = opponent;
                                                                 }

                                                                 onboardUnit.isInPlay = true;
                                                             }
                                                         }
                                                     }

                                                     // The carrier is cast to AirUnit only after its
                                                     // subType is checked. The aboard unit is recorded in
                                                     // both aboardUnits and the general attachments list,
                                                     // and its aboard field points back to the carrier.
                                                     if (groundUnit.subType == Card.SubType.AIR)
                                                     {
                                                         AirUnit airUnit = (AirUnit)groundUnit;

                                                         airUnit.aboardUnits.Add(onboardUnit);
                                                         airUnit.attachments.Add(onboardUnit);
                                                         onboardUnit.aboard = airUnit;
                                                     }
                                                 }
                                             }
                                         }

                                         // The unit goes on the location's side list chosen by its
                                         // owner's firstPlayer flag, and its place is set to that
                                         // location. GROUND and AIR locations are cast to
                                         // different types, so each has its own branch, and any
                                         // other subType places nothing.
                                         if (locations[locationID].subType == Card.SubType.GROUND)
                                         {
                                             Ground site = (Ground)locations[locationID];
                                             if (groundUnit.player.firstPlayer)
                                             {
                                                 site.unitsHerePlayer1.Add(groundUnit);
                                             }
                                             else
                                             {
                                                 site.unitsHerePlayer2.Add(groundUnit);
                                             }

                                             groundUnit.place = site;
                                         }
                                         else if (locations[locationID].subType == Card.SubType.AIR)
                                         {
                                             Air air = (Air)locations[locationID];
                                             if (groundUnit.player.firstPlayer)
                                             {
                                                 air.unitsHerePlayer1.Add(groundUnit);
                                             }
                                             else
                                             {
                                                 air.unitsHerePlayer2.Add(groundUnit);
                                             }

                                             groundUnit.place = air;
                                         }
                                     }
                                 }
                             }

                             // Assets listed directly under a location card attach to that
                             // location rather than to a unit, using the last location id read.
                             if (reader.tagName == "assets" && reader.isOpeningTag)
                             {
                                 while (reader.Read("assets"))
                                 {
                                     if (reader.tagName == "card" && reader.isOpeningTag)
                                     {
                                         while (reader.Read("card"))
                                         {
                                             if (reader.tagName == "script" && reader.isOpeningTag)
                                             {
                                                 gearScript = reader.content;
                                             }

                                             if (reader.tagName == "player" && reader.isOpeningTag)
                                             {
                                                 if (reader.content == "1")
                                                 {
                                                     gear = (Gear)activePlayer.createCard(gearScript);
                                                     activePlayer.cardsInPlay.Add(gear);
                                                     gear.player = activePlayer;
                                                 }
                                                 else if (reader.content == "2")
                                                 {
                                                     gear = (Gear)opponent.createCard(gearScript);
                                                     opponent.cardsInPlay.Add(gear);
                                                     gear.player = opponent;
                                                 }

                                                 gear.isInPlay = true;
                                             }
                                         }
                                     }

                                     locations[locationID].attachments.Add(gear);
                                     gear.attachedTo = locations[locationID];
                                 }
                             }
                         }
                     }
                 }
             }

             // Per-player state: assets go to the player's asset list, and the hand, reserve,
             // active, used and lost lists fill hand, mainDeck, resourcePile, consumedPile and
             // discardPile in that order.
             if (reader.tagName == "activePlayer" && reader.isOpeningTag)
             {
                 while (reader.Read("activePlayer"))
                 {
                     if (reader.tagName == "assets" && reader.isOpeningTag)
                     {
                         while (reader.Read("assets"))
                         {
                             if (reader.tagName == "card" && reader.isOpeningTag)
                             {
                                 while (reader.Read("card"))
                                 {
                                     if (reader.tagName == "script" && reader.isOpeningTag)
                                     {
                                         gearScript = reader.content;
                                     }

                                     if (reader.tagName == "player" && reader.isOpeningTag)
                                     {
                                         if (reader.content == "1")
                                         {
                                             gear = (Gear)activePlayer.createCard(gearScript);
                                             activePlayer.cardsInPlay.Add(gear);
                                             gear.player = activePlayer;
                                         }
                                         else if (reader.content == "2")
                                         {
                                             gear = (Gear)opponent.createCard(gearScript);
                                             opponent.cardsInPlay.Add(gear);
                                             gear.player = opponent;
                                         }

                                         gear.isInPlay = true;
                                     }
                                 }
                             }

                             activePlayer.assets.Add(gear);
                         }
                     }

                     if (reader.tagName == "hand" && reader.isOpeningTag)
                     {
                         while (reader.Read("hand"))
                         {
                             // Inside these lists each script tag is one card, created through the
                             // same player whose pile receives it. The order of the tags gives the
                             // order of the Add calls.
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 activePlayer.hand.Add(activePlayer.createCard(reader.content));
                             }
                         }
                     }

                     if (reader.tagName == "reserve" && reader.isOpeningTag)
                     {
                         while (reader.Read("reserve"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 activePlayer.mainDeck.Add(activePlayer.createCard(reader.content));
                             }
                         }
                     }

                     if (reader.tagName == "active" && reader.isOpeningTag)
                     {
                         while (reader.Read("active"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 activePlayer.resourcePile.Add(activePlayer.createCard(reader.content));
                             }
                         }
                     }

                     if (reader.tagName == "used" && reader.isOpeningTag)
                     {
                         while (reader.Read("used"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 activePlayer.consumedPile.Add(activePlayer.createCard(reader.content));
                             }
                         }
                     }

                     if (reader.tagName == "lost" && reader.isOpeningTag)
                     {
                         while (reader.Read("lost"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 activePlayer.discardPile.Add(activePlayer.createCard(reader.content));
                             }
                         }
                     }
                 }
             }

             // Fills the opponent's hand, mainDeck, resourcePile, consumedPile and discardPile
             // from the same tag names used for activePlayer.
             if (reader.tagName == "opponent" && reader.isOpeningTag)
             {
                 while (reader.Read("opponent"))
                 {
                     if (reader.tagName == "assets" && reader.isOpeningTag)
                     {
                         while (reader.Read("assets"))
                         {
                             if (reader.tagName == "card" && reader.isOpeningTag)
                             {
                                 while (reader.Read("card"))
                                 {
                                     if (reader.tagName == "script" && reader.isOpeningTag)
                                     {
                                         gearScript = reader.content;
                                     }

                                     if (reader.tagName == "player" && reader.isOpeningTag)
                                     {
                                         if (reader.content == "1")
                                         {

                                             gear = (Gear)opponent.createCard(gearScript);
                                             opponent.cardsInPlay.Add(gear);
                                             gear.player = opponent;
                                         }
                                         else if (reader.content == "2")
                                         {
                                             gear = (Gear)activePlayer.createCard(gearScript);
                                             activePlayer.cardsInPlay.Add(gear);
                                             gear.player = activePlayer;
                                         }

                                         gear.isInPlay = true;

                                     }
                                 }

                                 


                             }

                             opponent.assets.Add(gear);
                         }
                     }

                     if (reader.tagName == "hand" && reader.isOpeningTag)
                     {
                         while (reader.Read("hand"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 opponent.hand.Add(opponent.createCard(reader.content));
                             }
                         }
                     }

                     if (reader.tagName == "reserve" && reader.isOpeningTag)
                     {
                         while (reader.Read("reserve"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 opponent.mainDeck.Add(opponent.createCard(reader.content));
                             }
                         }
                     }

                     

                     if (reader.tagName == "active" && reader.isOpeningTag)
                     {
                         while (reader.Read("active"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 opponent.resourcePile.Add(opponent.createCard(reader.content));
                             }
                         }
                     }

                     if (reader.tagName == "used" && reader.isOpeningTag)
                     {
                         while (reader.Read("used"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 opponent.consumedPile.Add(opponent.createCard(reader.content));
                             }
                         }
                     }

                     if (reader.tagName == "lost" && reader.isOpeningTag)
                     {
                         while (reader.Read("lost"))
                         {
                             if (reader.tagName == "script" && reader.isOpeningTag)
                             {
                                 opponent.discardPile.Add(opponent.createCard(reader.content));
                             }
                         }
                     }
                 }
             }
         }

        // Set only after the parse loop ends, so whatever reads these flags sees the complete
        // board.
        TurnHelper.player1LogicHasToBeUpdated = true;
        TurnHelper.player2LogicHasToBeUpdated = true;
        // In challenges both players are marked as having made their initial action; preset and
        // tutorial loads leave this unset.
        if (GameHelper.gameType == GameHelper.GameType.CHALLENGE)
        {
             activePlayer.setInitialActionPerformed(true);
             activePlayer.opponent.setInitialActionPerformed(true);
        }
    }
    //#######################################
    //LOAD PRESET MATCH FOR EACH PLAYER END
    //######################################


    public void drawGUI(Event e)
    {
        // Handles only key-down events for the left and right arrows, and ignores them once the
        // game is over.
        if (e.isKey && e.rawType == EventType.KeyDown)
        {
            if (e.keyCode == KeyCode.RightArrow || e.keyCode == KeyCode.LeftArrow)
            {
                if (!PlayerStats.gameOver)
                {

                    // Arrow directions are swapped on a non-master client, matching Start's swap
                    // of which side is laid out toward the camera. On the master, a right press
                    // moves the locations row by +1 on x.
                    if ((e.keyCode == KeyCode.RightArrow && !networkmanagergame.isNonMasterClientInRoom()) || (e.keyCode == KeyCode.LeftArrow && networkmanagergame.isNonMasterClientInRoom()))
                    {
                        // Movement stays within half the row's total width on each side. The check
                        // happens before the step, so with a total width of 10 and x at 4.5, one
                        // more press still moves the row to 5.5, while at 5 it stops.
                        if (locations.transform.position.x < locations.getTotalHorizontalSize() / 2)
                        {
                            locations.transform.position = new Vector3(locations.transform.position.x + 1, locations.transform.position.y, locations.transform.position.z);
                        }
                    }

                    if ((e.keyCode == KeyCode.LeftArrow && !networkmanagergame.isNonMasterClientInRoom()) || (e.keyCode == KeyCode.RightArrow && networkmanagergame.isNonMasterClientInRoom()))
                    {
                        if (locations.transform.position.x > -(locations.getTotalHorizontalSize() / 2))
                        {
                            locations.transform.position = new Vector3(locations.transform.position.x - 1, locations.transform.position.y, locations.transform.position.z);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Darkens green and blue together by 0.005 per call while green is above 0.5, leaving red and
    /// alpha unchanged, so from white it takes 100 calls to reach about (1, 0.5, 0.5). The result
    /// goes to the table material and is copied into normalColor, so a later return to normal
    /// starts from this shade.
    /// </summary>
    public void setBattleColor()
    {
        if (battleColor.g > 0.5)
        {
            battleColor.g = battleColor.g - 0.005F;
            battleColor.b = battleColor.b - 0.005F;
        }

        tableModel.renderer.material.color = battleColor;
        normalColor = battleColor;
    }

    /// <summary>
    /// Reverses setBattleColor by 0.005 per call until green reaches 1, then copies the shade into
    /// battleColor. Because each method hands its color to the other, switching direction mid-fade
    /// never jumps.
    /// </summary>
    public void setNormalColor()
    {
        if (normalColor.g < 1.0F)
        {
            normalColor.g = normalColor.g + 0.005F;
            normalColor.b = normalColor.b + 0.005F;
        }

        tableModel.renderer.material.color = normalColor;
        battleColor = normalColor;
    }

    
    /// <summary>
    /// Builds the opponent side of a skirmish from XML: its units with their weapons, gears and
    /// passengers, its loose gears and its deck, then draws 8 opening cards. Every card creation is
    /// followed by two yields, so a 40-card deck alone takes 80 frames.
    /// </summary>
    public IEnumerator LoadSkirmish()
    {
        // Only the master client waits until every listed pile of both players reports ready; a
        // non-master client goes straight on.
        if (networkmanagergame.isMasterClient())//master client
        {
            while(!activePlayer.discardPile.ready || !activePlayer.mainDeck.ready || !activePlayer.hand.ready || !activePlayer.tableLocations.ready ||
                !activePlayer.consumedPile.ready || !opponent.hand.ready || !opponent.discardPile.ready || !opponent.mainDeck.ready || !opponent.consumedPile.ready)
            {
                yield return null;
            }
        }

        // As in the preset loader, activePlayer must be a FirstPlayerLogic. Locations are then
        // started, and the next loop waits for them.
        FirstPlayerLogic firstPlayer = (FirstPlayerLogic)activePlayer;
        firstPlayer.startLocations();

        // Polls once per frame until the first six locations have their player-2 unit lists. Unit
        // placement below adds to unitsHerePlayer2, so it must not run while any of these lists is
        // still null.
        while (((Location)locations[0]).unitsHerePlayer2 == null || ((Location)locations[1]).unitsHerePlayer2 == null || ((Location)locations[2]).unitsHerePlayer2 == null ||
            ((Location)locations[3]).unitsHerePlayer2 == null || ((Location)locations[4]).unitsHerePlayer2 == null || ((Location)locations[5]).unitsHerePlayer2 == null)
        {
            yield return null;
        }

        // Only the opponent's deck is emptied; the active player's deck is left as it was.
        opponent.mainDeck.Clear();

        int locationID = 0;
        GroundUnit aboardUnit = null;
        Unit unit = null;
        Gear gear = null;
        Weapon weapon = null;

        XmlReader reader = new XmlReader(presetMatch.text);


        // cardName and copies are declared outside the loops and persist between deck entries. A
        // deck card without a copies tag reuses the previous entry's count, and one without a name
        // reuses the previous name.
        string cardName = string.Empty;
        int copies = 0;

        while (reader.Read())
        {
            if (reader.tagName == "cardsOnTable" && reader.isOpeningTag)
            {
                while (reader.Read("cardsOnTable"))
                {
                    if (reader.tagName == "location" && reader.isOpeningTag)
                    {
                        while (reader.Read("location"))
                        {
                            if (reader.tagName == "id" && reader.isOpeningTag)
                            {
                                locationID = int.Parse(reader.content);
                            }

                            // A table card's name creates the unit. The weapons, gears and aboard
                            // lists that follow inside the same card attach to that unit, so the
                            // name tag must come first.
                            if (reader.tagName == "card" && reader.isOpeningTag)
                            {
                                while (reader.Read("card"))
                                {
                                    if (reader.tagName == "name" && reader.isOpeningTag)
                                    {
                                        unit = (Unit)opponent.createCard(reader.content);
                                        // Two frames pass between creating a card and using it,
                                        // here and for every card created below.
                                        yield return null;
                                        yield return null;
                                        opponent.cardsInPlay.Add(unit);
                                        unit.player = opponent;

                                        // Units always go on the opponent's side through
                                        // unitsHerePlayer2, with the entry cast to Location
                                        // whatever its concrete type.
                                        Location location = (Location)locations[locationID];
                                        location.unitsHerePlayer2.Add(unit);
                                        unit.place = location;
                                        unit.isInPlay = true;
                                    }

                                    if (reader.tagName == "weapons" && reader.isOpeningTag)
                                    {
                                        while (reader.Read("weapons"))
                                        {
                                            if (reader.tagName == "card" && reader.isOpeningTag)
                                            {
                                                while (reader.Read("card"))
                                                {
                                                    if (reader.tagName == "name" && reader.isOpeningTag)
                                                    {

                                                        weapon = (Weapon)opponent.createCard(reader.content);
                                                        yield return null;
                                                        yield return null;
                                                        weapon.player = opponent;
                                                        opponent.cardsInPlay.Add(weapon);
                                                        // A weapon is recorded in the unit's weapon list as
                                                        // well as in its general attachments; the preset
                                                        // loader uses attachments only.
                                                        unit.getWeapons().Add(weapon);
                                                        unit.attachments.Add(weapon);
                                                        weapon.attachedTo = unit;
                                                        weapon.isInPlay = true;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (reader.tagName == "gears" && reader.isOpeningTag)
                                    {
                                        while (reader.Read("gears"))
                                        {
                                            if (reader.tagName == "card" && reader.isOpeningTag)
                                            {
                                                while (reader.Read("card"))
                                                {
                                                    if (reader.tagName == "name" && reader.isOpeningTag)
                                                    {
                                                        gear = (Gear)opponent.createCard(reader.content);
                                                        yield return null;
                                                        yield return null;
                                                        gear.player = opponent;
                                                        opponent.cardsInPlay.Add(gear);
                                                        // Gears likewise go into both the unit's gear list
                                                        // and its attachments.
                                                        unit.getGears().Add(gear);
                                                        unit.attachments.Add(gear);
                                                        gear.attachedTo = unit;
                                                        gear.isInPlay = true;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (reader.tagName == "aboard" && reader.isOpeningTag)
                                    {
                                        while (reader.Read("aboard"))
                                        {
                                            if (reader.tagName == "card" && reader.isOpeningTag)
                                            {
                                                while (reader.Read("card"))
                                                {
                                                    if (reader.tagName == "name" && reader.isOpeningTag)
                                                    {
                                                        aboardUnit = (GroundUnit) opponent.createCard(reader.content);
                                                        yield return null;
                                                        yield return null;
                                                        aboardUnit.player = opponent;
                                                        opponent.cardsInPlay.Add(aboardUnit);

                                                        // The carrier is cast to AirUnit without a subType
                                                        // check, so aboard entries must sit under an air
                                                        // unit's card.
                                                        AirUnit airUnit = (AirUnit)unit;

                                                        airUnit.aboardUnits.Add(aboardUnit);
                                                        airUnit.attachments.Add(aboardUnit);
                                                        aboardUnit.aboard = airUnit;
                                                        aboardUnit.isInPlay = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Gear listed directly under cardsOnTable, outside any location, becomes an
                    // opponent asset instead of an attachment.
                    if (reader.tagName == "gear" && reader.isOpeningTag)
                    {
                        while (reader.Read("gear"))
                        {
                            if (reader.tagName == "card" && reader.isOpeningTag)
                            {
                                while (reader.Read("card"))
                                {
                                    if (reader.tagName == "name" && reader.isOpeningTag)
                                    {
                                        gear = (Gear)opponent.createCard(reader.content);
                                        yield return null;
                                        yield return null;
                                        gear.player = opponent;
                                        opponent.cardsInPlay.Add(gear);

                                        opponent.assets.Add(gear);

                                        gear.isInPlay = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (reader.tagName == "deckSpecification" && reader.isOpeningTag)
            {
                    while (reader.Read("deckSpecification"))
                    {
                        if (reader.tagName == "card" && reader.isOpeningTag)
                        {
                            while (reader.Read("card"))
                            {

                                if (reader.tagName == "copies" && reader.isOpeningTag)
                                {
                                    copies = int.Parse(reader.content);
                                }

                                if (reader.tagName == "name" && reader.isOpeningTag)
                                {
                                    cardName = reader.content;
                                }
                            }

                            // Copies are created only after the card element closes, so copies and
                            // name may appear in either order. For example, copies 3 adds three
                            // new cards of that name to the opponent's deck, taking six frames.
                            for (int i = 0; i < copies; i++)
                            {
                                Card mainDeckCard = opponent.createCard(cardName);
                                yield return null;
                                yield return null;

                                opponent.mainDeck.Add(mainDeckCard);
                                mainDeckCard.player = opponent;
                            }
                        }
                    }
            }

            // shuffle and order are declared inside the outer read loop, so they start fresh on
            // each pass, and only the pass that reads deckOrder can act on them.
            bool shuffle = false;
            List<String> order = new List<string>();
            if (reader.tagName == "deckOrder" && reader.isOpeningTag)
            {
                while (reader.Read("deckOrder"))
                {
                    // A self-closing element is matched by its tag name ending in a slash, here
                    // and for the firstTurn markers; isOpeningTag is not checked for these tags.
                    if (reader.tagName == "shuffle/")
                    {
                        shuffle = true;
                    }

                    if (reader.tagName == "name" && reader.isOpeningTag)
                    {
                        order.Add(reader.content);
                    }
                }
            }

            // The shuffle runs before the named reordering, so the listed cards are pulled out and
            // re-added whatever order the shuffle produced.
            if (shuffle)
            {
                opponent.mainDeck.shuffle();
            }

            if (order.Count > 0)
            {
                List<Card> aux = new List<Card>();

                // For each listed name, the first deck card with that name is taken out. The break
                // ends the search as soon as the deck has changed, and a name with no match is
                // skipped.
                for (int i = 0; i < order.Count; i++)
                {
                    foreach (Card card in opponent.mainDeck)
                    {
                        if (card.name == order[i])
                        {
                            aux.Add(card);
                            opponent.mainDeck.Remove(card);
                            break;
                        }
                    }
                }

                // The taken cards are added back in reverse list order: with order A, B, C, the
                // calls are Add(C), Add(B), then Add(A).
                for (int i = aux.Count - 1; i >= 0; i--)
                {
                    opponent.mainDeck.Add(aux[i]);
                }
            }

            // Forces which player starts through TurnHelper flags. Both markers may be present,
            // and each one sets only its own flag.
            if (reader.tagName == "firstTurn" && reader.isOpeningTag)
            {
                while (reader.Read("firstTurn"))
                {

                    if (reader.tagName == "firstPlayer/")
                    {

                        TurnHelper.forceFirstPlayerToStart = true;
                    }

                    if (reader.tagName == "secondPlayer/")
                    {

                        TurnHelper.forceSecondPlayerToStart = true;
                    }
                }
            }
        }

        // The opponent's 8-card opening hand is drawn from its reserve only after the whole file,
        // including the deck order, has been applied.
        for (int i = 0; i < 8;i++ )
        {
            opponent.DrawCardFromReserve();
        }

        // Set last, so anything waiting on it sees the complete opponent side and opening hand.
        GameHelper.skirmishLoaded = true;
        Debug.Log("Finish loading skirmish: " + GameHelper.skirmishName);
    }

    //CHEAT MENU

    private bool showCheatWindow = false;
    private Rect cheatWindow;

    void OnGUI()
    {
        Event e = Event.current;
        // OnGUI can run several times per frame, but only the KeyDown event passes this check, so
        // one Ctrl+W press toggles the window once.
        if (e.type == EventType.KeyDown && e.control && e.keyCode == KeyCode.W)
        {
            // The toggle works only in the editor or in development builds; in other builds the
            // window never opens.
            if (Application.isEditor || Debug.isDebugBuild)
            {
                showCheatWindow = !showCheatWindow;
            }
        }

        if (showCheatWindow)
        {
            // The 680 by 540 window is centred again on every call; on a 1920x1080 screen its
            // corner lands at 620, 270.
            cheatWindow = new Rect(Screen.width / 2 - (340), Screen.height / 2 - (270), 680, 540);
            // Window id 0 has to be unique among the windows drawn in this GUI pass; cheatMenu
            // draws the contents.
            cheatWindow = GUI.Window(0, cheatWindow, cheatMenu, string.Empty);
            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
    }

    private void cheatMenu(int WindowID)
    {
        // Each row centres one fixed-width button between two flexible spaces, and every action
        // button closes the window before acting.
        GUILayout.BeginVertical();

        GUILayout.Space(10);
        GUILayout.Label("Cheat Menu");
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        // Marks the match as unranked and as against AI before the active player's win action is
        // performed.
        if (GUILayout.Button("Win Match (against AI)", GUILayout.Width(250)))
        {
            showCheatWindow = false;
            UserData.rankedMatch = false;
            GameHelper.usingAI = true;
            activePlayer.winGameAction.perform(null);
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();


        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        // Sets the same flags, but performs the win action of the active player's opponent, so the
        // other side wins.
        if (GUILayout.Button("Lose Match (against AI)", GUILayout.Width(250)))
        {
            showCheatWindow = false;
            UserData.rankedMatch = false;
            GameHelper.usingAI = true;
            activePlayer.opponent.winGameAction.perform(null);
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Draw Match (against AI)", GUILayout.Width(250)))
        {
            showCheatWindow = false;
            UserData.rankedMatch = false;
            GameHelper.usingAI = true;
            activePlayer.winGameAction.perform(null);
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Draw Card from deck", GUILayout.Width(250)))
        {
            showCheatWindow = false;

            // Resets the shared select-card action and attaches the single cheat effect only if it
            // is not already there, then resolves. DrawCardEffect's first pass asks the player to
            // pick one deck card.
            activePlayer.selectCardAction.reset();

            if (cheatDrawCardEffect != null)
            {
                if (!activePlayer.selectCardAction.effects.Contains(cheatDrawCardEffect))
                {
                    activePlayer.selectCardAction.addEffect(cheatDrawCardEffect, activePlayer.firstPlayer);
                }

                activePlayer.selectCardAction.resolve();
            }
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Produce 5", GUILayout.Width(250)))
        {
            showCheatWindow = false;

            // Each pass adds the deck's current top card to the resource pile and then removes it
            // from the deck, so with at least five cards in the deck, five different cards move.
            for (int i = 0; i < 5; i++)
            {
                activePlayer.resourcePile.Add(activePlayer.mainDeck.Top());
                activePlayer.mainDeck.Remove(activePlayer.mainDeck.Top());
            }
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Extraxt 1", GUILayout.Width(250)))
        {
            showCheatWindow = false;
            // The opponent loses 1 essence with NotFromHere.NONE; unlike the 5 and 20 options,
            // this one does not pass.
            activePlayer.opponent.loseEssenceAsEffect(1, LoseEnergyAction.NotFromHere.NONE);
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Extraxt 5", GUILayout.Width(250)))
        {
            showCheatWindow = false;
            activePlayer.opponent.loseEssenceAsEffect(5, LoseEnergyAction.NotFromHere.NONE);
            // After the essence loss, the active player passes with false.
            activePlayer.pass(false);
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Extraxt 20", GUILayout.Width(250)))
        {
            showCheatWindow = false;
            activePlayer.opponent.loseEssenceAsEffect(20, LoseEnergyAction.NotFromHere.NONE);
            activePlayer.pass(false);
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Back", GUILayout.Width(100)))
        {
            showCheatWindow = false;
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    //Challenges

    private static string challengeScript;
    /// <summary>
    /// Static fields keep their values across scene loads, so values set from a menu scene are
    /// still present when the table starts.
    /// </summary>
    public static int challengeID;
    private static int challengeOpponentCards;

    /// <summary>
    /// Filled by LoadPresetMatch from the challengeInfo tag.
    /// </summary>
    public static string challengeInfo;

    /// <summary>
    /// Must be called before the table scene starts a challenge, since Start builds the challenge
    /// path from the script stored here. It also fills the opponent's name and avatar in UserData,
    /// loading the texture from Resources; avatar id 3 loads Avatars/avatar3.
    /// </summary>
    public static void setChallengeToLoad(int id, string script, string opponentName, int opponentCardsNum, int opponentAvatar)
    {
        challengeID = id;
        challengeScript = script;
        challengeOpponentCards = opponentCardsNum;

        UserData.otherPlayerUserName = opponentName;
        UserData.otherPlayerAvatarID = opponentAvatar;
        UserData.otherPlayerAvatarTexture = (Texture)Resources.Load("Avatars/avatar" + opponentAvatar);
    }

    /// <summary>
    /// Returns the opponent card count stored by setChallengeToLoad, or 0 if it was never set.
    /// </summary>
    public static int getChallengeOpponentCardsNum()
    {
        return challengeOpponentCards;
    }

    //SKIRMISH

    private static string skirmishScript;
    public static int skirmishID;

    //ACTION/EFFECT
    class DrawCardEffect : Effect
    {
        /// <summary>
        /// Resolves in two passes. With no chosen cards and a non-empty deck, it copies the deck
        /// into a new list and asks for one card. Once cards are chosen, it moves them from the
        /// deck to the hand and reorganizes the deck. It returns true in every case.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (action.choosenCards.Count == 0 && player.mainDeck.Count > 0)
            {
                // The chooser gets its own list rather than the deck itself, so later removals
                // from the deck leave the list it was given unchanged.
                List<Card> cards = new List<Card>();
                foreach (Card card in player.mainDeck)
                {
                    cards.Add(card);
                }

                if (cards.Count > 0)
                {
                    String name = "Select card to put in your hand";

                    action.chooseCard(cards, 1, name);
                }
            }
            else
            {
                // All chosen cards leave the deck before any reaches the hand. When the deck is
                // empty and nothing is chosen, this branch runs with no cards, and only
                // enforceOrganize has any effect.
                foreach (Card card in action.choosenCards)
                {
                    player.mainDeck.Remove(card);
                }

                foreach (Card card in action.choosenCards)
                {
                    player.hand.Add(card);
                }

                player.mainDeck.enforceOrganize();
            }

            return true;
        }
    }


    /// <summary>
    /// A single shared instance, so the Contains check in the cheat menu can tell whether it is
    /// already attached to selectCardAction.
    /// </summary>
    DrawCardEffect cheatDrawCardEffect = new DrawCardEffect();
}
