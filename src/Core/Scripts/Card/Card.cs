/*
 * A game card as a Unity component: its printed data, its current state, its visual effects and
 * the AI's scores for choosing and targeting it. Start finds the network manager, makes the
 * current transform the animation target, builds an attachments Zone and calls Init for the child
 * effects. When GameHelper.usingAI is set, Start also builds a location lookup and copies tuning
 * values from the AI seat. Each frame, Update eases the transform toward desiredPosition,
 * desiredRotation and desiredScale. The flag setters keep first-seat state, which drives local
 * visuals, apart from second-seat client state, which the master client forwards by cardID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Code paths chosen by type, subType or the requested action cast this card to Unit, GroundUnit,
/// AirUnit, Location or Interrupt, so they assume the object really is that kind of card.
/// </summary>
public class Card : MonoBehaviour {
    //Core parameters
    public NetworkManagerGame networkmanagergame;
    /// <summary>
    /// Maps location name to Location. getLocations fills it only when GameHelper.usingAI is set.
    /// getAreaSituation, getAdjacentLocations and canComeHelp index it, so AI scoring works only
    /// after Start has built it.
    /// </summary>
    private Dictionary<string, Location> locations;
    /// <summary>
    /// The seat the AI plays: player.opponent when player is the first player, otherwise player
    /// itself. It is never the first seat. Only Start assigns it, and only under
    /// GameHelper.usingAI.
    /// </summary>
    private SmartPlayer AIPlayer;

    //IA variables.
    public int N_CONQUER_GROUND;
    public int N_CONQUER_AIR;
    public int MIN_FORCE;
    public int MIN_SKILL;
    public int MIN_ARMOR;
    public int N_EXPAND;
    public int DIFF;
    public int N_POOL;
    public int N_MIN_HAND;

    //Enums
    public Type type;
    public SubType subType;
    public Faction faction;

    //Display information
    public string cardName;
    public string text;
    public List<Label> labels = new List<Label>();
    public List<Info> cardInfo = new List<Info>();
    public bool compresedAbilityLineHeight;
    public string illustrator;
    public string flavor;
    public string typeText;
    public string labelsText;
    public int collectionNumber;
    public Rarity rarity;

    //Current state
    public int fateNumber;
    /// <summary>
    /// cost is what enoughToDeployInHand and findMINToDeployInHand subtract from the resource pile.
    /// The deploy, attrition and energy scorers use printedCost instead. reset sets costModifier
    /// back to 0.
    /// </summary>
    public int cost;
    public int printedCost;
    public int costModifier;
    /// <summary>
    /// Holds the cards attached to this one. Start creates it from zonePrefab, and it stays null
    /// when zonePrefab is null. getGears, the attrition scorer and the weapon and gear target
    /// scores enumerate it or read its Count.
    /// </summary>
    public Zone attachments;
    public SmartPlayer player;

    //Location of the card
    public Vector3 desiredPosition;
    public Quaternion desiredRotation;
    public Vector3 desiredScale;

    // Card's childs
    public Front front;
    public Back back;
    public Transform blueRune;
    public Transform blast;
    public Transform redRune;
    public Transform energyRing;
    public ParticleRenderer inStackParticles;

    // Behaviourial parameters
    public bool canBeSelected;
    public bool canBeTargeted;
    public bool canBeTriggered;
    public bool canBeChoosen;
    public bool clientCanBeSelected;
    public bool clientCanBeTargeted;
    public bool clientCanBeTriggered;
    public bool clientCanBeChoosen;
    /// <summary>
    /// Indices into a player's actions list. getSelectingUF reads applicableActionsPlayer2[0] for
    /// the AI, so that list must be non-empty whenever no ability is activable.
    /// </summary>
    public List<int> applicableActionsPlayer1 = new List<int>();
    public List<int> applicableActionsPlayer2 = new List<int>();
    public bool justEnteredPlay;
    public Effect ongoingAbility;
    public Effect performingCondition = new Effect();
    public Effect targetCondition;
    public Effect costEffect = new Effect();
    public Effect costModifierEffect = new Effect();
    public List<ActivatedAbility> activatedAbilities = new List<ActivatedAbility>();
    /// <summary>
    /// Indices into activatedAbilities that the given seat may activate now. getSelectingUF treats
    /// a non-empty second-seat list as a request to score ability activation.
    /// </summary>
    public List<int> activableAbilitiesPlayer1 = new List<int>();
    public List<int> activableAbilitiesPlayer2 = new List<int>();
    public List<TriggerAbility> triggeredAbilities = new List<TriggerAbility>();
    public TriggerAbility enterPlayTrigger;
    /// <summary>
    /// Indices of triggered abilities each seat may fire. Clearing the second-seat list notifies
    /// the network only when it held entries.
    /// </summary>
    public List<int> triggerableAbilitiesPlayer1 = new List<int>();
    public List<int> triggerableAbilitiesPlayer2 = new List<int>();
    /// <summary>
    /// Ordered by type: entries whose type comes before UNIT_UEOT_FORCE are removed by
    /// removeConstantModifiers, and the rest by removeUEOTModifiers.
    /// </summary>
    protected List<StatModifier> statModifiers = new List<StatModifier>();
    public bool isInPlay;
    public bool unique;
    public bool indestructible;
    public Action pendingAction;
    public int cardID;
    public bool firstPlayer;
    public CardMark cardMark;
    public ElectricTexture electricTexture;
    public Zone zonePrefab;
    private ParticleRenderer haloParticle;
    public AudioClip damageSound;
    public AudioClip electricSound;

    // Data structure needed for game logic
    public CardBehaviour cardBehaviour;

    //Unit Icons
    public DynamicIcon dynamicIconPrefab;

    /// <summary>
    /// Remember whether the master has already told the other side to start an effect. This stops
    /// the master sending a second start message before the matching stop.
    /// </summary>
    private bool inStackParticlesInClient;
    private bool inCardBlastInClient;
    private bool inCardRuneInClient;

    public EditorCardCounter editorCardCounter;

    /// <summary>
    /// Looked up once in Start. Update calls initCardText again on it whenever its cost text is
    /// empty.
    /// </summary>
    private TypeAuxCard typeAuxCard;

    /// <summary>
    /// Finds the named child objects (InStackParticle, Halo, the two runes, Warp Blast, Energy
    /// Ring) and switches every effect off. FindChild returns null for a missing child, so these
    /// lines throw if the prefab lacks one. Start calls Init after creating the attachments zone.
    /// </summary>
    public virtual void Init(){
        inStackParticles = transform.FindChild("InStackParticle").GetComponent<ParticleRenderer>();
        // Makes the in-stack particles orbit around this card.
        inStackParticles.gameObject.GetComponent<RotateAround>().point = transform;
        haloParticle = transform.FindChild("Halo").GetComponent<ParticleRenderer>();
        haloParticle.particleEmitter.emit = false;
        blueRune = transform.FindChild("Blue Rune");
        blueRune.gameObject.SetActiveRecursively(false);
        redRune = transform.FindChild("Red Rune");
        redRune.gameObject.SetActiveRecursively(false);
        blast = transform.FindChild("Warp Blast");
        blast.gameObject.SetActiveRecursively(false);
        energyRing = transform.FindChild("Energy Ring");
        energyRing.gameObject.SetActiveRecursively(false);

        // Only the non-master client swaps in a layout texture. It picks one by faction and by
        // whether the card is a unit, and every location uses the EmptyLayout texture.
        if (networkmanagergame.isNonMasterClientInRoom()) {
            string keyNonMasterClientCard = "";
            if (type != Card.Type.LOCATION) {
                if (faction == Card.Faction.DRACONIAN) {
                    if (type == Card.Type.UNIT) {
                        keyNonMasterClientCard = "CardImages/draconianUnitLayout";
                    } else {
                        keyNonMasterClientCard = "CardImages/draconianLayout";
                    }
                } else if (faction == Card.Faction.TECHNOCRAT) {
                    if (type == Card.Type.UNIT) {
                        keyNonMasterClientCard = "CardImages/technocratUnitLayout";
                    } else {
                        keyNonMasterClientCard = "CardImages/technocratLayout";
                    }
                } else if (faction == Card.Faction.NEUTRAL) {
                    if (type == Card.Type.UNIT) {
                        keyNonMasterClientCard = "CardImages/neutralUnitLayout";
                    } else {
                        keyNonMasterClientCard = "CardImages/neutralLayout";
                    }
                }
            } else {
                keyNonMasterClientCard = "CardImages/EmptyLayout";
            }
            // _BlendTex is the shader property on the front material that receives the chosen
            // layout image.
            front.gameObject.renderer.material.SetTexture("_BlendTex", (Texture) Resources.Load(keyNonMasterClientCard));
        }
    }

    /// <summary>
    /// Unity calls Start once before the first Update. The order matters: the zone must exist
    /// before Init, typeAuxCard must be found before its text is built, and the AI lookup must be
    /// ready before any scoring call.
    /// </summary>
    void Start() {
        // The manager can also be found by this scene path. Several other methods repeat the same
        // lazy lookup.
        if (this.networkmanagergame == null) {
            networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
        }
        // We set the "desired" position to the current position
        this.desiredPosition = this.transform.position;
        this.desiredRotation = this.transform.rotation;
        this.desiredScale = this.transform.localScale;
        //We initialize the cards collections

        if (!networkmanagergame.isNonMasterClientInRoom() && zonePrefab != null) {
            if (!networkmanagergame.isMasterClient() && !networkmanagergame.isNonMasterClientInRoom()) {
                attachments = Instantiate(zonePrefab, new Vector3(-0.15f, -0.01f, 0.11f), Quaternion.AngleAxis(180, Vector3.forward)) as Zone;
            }else {
                attachments = Instantiate(zonePrefab, new Vector3(-0.15f, -0.01f, 0.11f), Quaternion.AngleAxis(180, Vector3.forward)) as Zone;
                attachments.id = cardID.ToString();
                networkmanagergame.addCardZone(attachments);
                attachments.networkmanagergame = networkmanagergame;
            }
            attachments.faceUp = true;
            // The first player's zone sits at (-0.15, -0.01, 0.11), aligned right and laid
            // STRAIGHT. The other seat mirrors it at (0.15, -0.01, -0.11), aligned left and laid
            // REVERSE.
            if (player.firstPlayer) {
                attachments.transform.position = new Vector3(-0.15f, -0.01f, 0.11f);
                attachments.horizontalAlignment = Zone.HorizontalAlignment.Right;
                attachments.layingType = Zone.LayingType.STRAIGHT;
            } else {
                attachments.transform.position = new Vector3(0.15f, -0.01f, -0.11f);
                attachments.horizontalAlignment = Zone.HorizontalAlignment.Left;
                attachments.layingType = Zone.LayingType.REVERSE;
            }
            attachments.type = Zone.Type.HORIZONTAL;
            attachments.cardsSeparation = 0.2f;
            attachments.depthSeparation = -0.01f;
            attachments.elementSize = 20;
            attachments.verticalAlignment = Zone.VerticalAlignment.Bottom;
            // Hands this card to the zone as its parent once all layout values are set.
            attachments.setParent(this);
        }

        // On the non-master client the zone is always registered with the manager under cardID.
        // This branch reads the card's own firstPlayer field, whereas the branch above reads
        // player.firstPlayer.
        if (networkmanagergame.isNonMasterClientInRoom() && zonePrefab != null) {
            attachments = Instantiate(zonePrefab, new Vector3(-0.15f, -0.01f, 0.11f), Quaternion.AngleAxis(180, Vector3.forward)) as Zone;
            attachments.id = cardID.ToString();
            networkmanagergame.addCardZone(attachments);
            attachments.networkmanagergame = networkmanagergame;

            attachments.faceUp = true;
            if (this.firstPlayer) {
                attachments.transform.position = new Vector3(-0.15f, -0.01f, 0.11f);
                attachments.horizontalAlignment = Zone.HorizontalAlignment.Right;
                attachments.layingType = Zone.LayingType.STRAIGHT;
            }else {
                attachments.transform.position = new Vector3(0.15f, -0.01f, -0.11f);
                attachments.horizontalAlignment = Zone.HorizontalAlignment.Left;
                attachments.layingType = Zone.LayingType.REVERSE;
            }

            attachments.type = Zone.Type.HORIZONTAL;
            attachments.cardsSeparation = 0.2f;
            attachments.depthSeparation = -0.01f;
            attachments.elementSize = 20;
            attachments.verticalAlignment = Zone.VerticalAlignment.Bottom;
            attachments.setParent(this);
        }
        // Init runs only after the zone exists. It looks up child effect objects and, on the
        // non-master client, swaps the front texture.
        Init();
        cardBehaviour = this.GetComponentInChildren<CardBehaviour>();

        typeAuxCard = this.GetComponent<TypeAuxCard>();

        typeAuxCard.initCardText();

        if (type == Card.Type.UNIT) {
            Unit u = (Unit)this;
        }

        // AI setup. It builds the name lookup, picks the AI seat (always the non-first player) and
        // copies its tuning values.
        if (GameHelper.usingAI) {
            getLocations();
            if (this.player.firstPlayer) {
                AIPlayer = player.opponent;
            }else {
                AIPlayer = player;
            }
            // Casts AIPlayer to SecondPlayerLogic, so this throws InvalidCastException unless the
            // AI seat is that type.
            setIAvariables();
        }
    }

    /// <summary>
    /// Rebuilds the lookup from player.tableLocations. Every entry must be a Location, and two
    /// locations with the same name make Dictionary.Add throw.
    /// </summary>
    private void getLocations() {
        locations = new Dictionary<string, Location>();
        foreach (Card c in this.player.tableLocations) {
            Location l = (Location)c;
            locations.Add(l.name, l);
        }
    }

    /// <summary>
    /// Copies all nine tuning values from the AI seat into this card, so every card shares the same
    /// thresholds.
    /// </summary>
    private void setIAvariables() {
        this.N_CONQUER_GROUND = ((SecondPlayerLogic)AIPlayer).N_CONQUER_GROUND;
        this.N_CONQUER_AIR = ((SecondPlayerLogic)AIPlayer).N_CONQUER_AIR;
        this.MIN_FORCE = ((SecondPlayerLogic)AIPlayer).MIN_FORCE;
        this.MIN_SKILL = ((SecondPlayerLogic)AIPlayer).MIN_SKILL;
        this.MIN_ARMOR = ((SecondPlayerLogic)AIPlayer).MIN_ARMOR;
        this.N_EXPAND = ((SecondPlayerLogic)AIPlayer).N_EXPAND;
        this.DIFF = ((SecondPlayerLogic)AIPlayer).DIFF;
        this.N_POOL = ((SecondPlayerLogic)AIPlayer).N_POOL;
        this.N_MIN_HAND = ((SecondPlayerLogic)AIPlayer).N_MIN_HAND;
    }

    /// <summary>
    /// Per-frame work: repair empty card text, sync the volume with the effects setting, ease the
    /// transform and refresh unit icons.
    /// </summary>
    void Update() {
        //To fix an important bug that appear sporadically
        if (typeAuxCard != null && typeAuxCard.costText.text == string.Empty) {
            typeAuxCard.initCardText();
        }

        // Volume follows GameHelper.fxOn every frame, so toggling effects takes hold on the next
        // frame.
        if (GameHelper.fxOn) {
            this.audio.volume = 1;
        } else {
            this.audio.volume = 0;
        }
        // If the position isn't the "desired" one, we initiate the animation
        if (Vector3.Distance(this.transform.position, this.desiredPosition) > 0.001f) {
            this.transform.position = Vector3.Lerp(this.transform.position, this.desiredPosition, Time.deltaTime * 7f);
        }
        if (Quaternion.Angle(this.transform.rotation, this.desiredRotation) > 0.001f) {
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, this.desiredRotation, Time.deltaTime * 7f);
        }
        if (Vector3.Distance(this.transform.localScale, this.desiredScale) > 0.001f) {
            // Scale eases more slowly, with a factor of 5 (about 8.3% per frame at 60 fps).
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, this.desiredScale, Time.deltaTime * 5f);
        }

        // Unit icons are not refreshed while the deck editor is open.
        if (!DeckEditorScript.deckEditing) {
            this.UpdateUnitIcons();
        }
    }

    /// <summary>
    /// Does nothing in Card. Update calls it every frame outside the deck editor.
    /// </summary>
    public virtual void UpdateUnitIcons() {
    }

    /// <summary>
    /// Recomputes each activated ability's dots as printedDots plus both seats' regular and UEOT
    /// modifiers. For example, printedDots 2, dotsModifierPl1 1 and UEOTdotsModifierPl2 -1 give 2.
    /// The non-master client skips this.
    /// </summary>
    public virtual void CardUpdate() { //This method updates card stats
        if (!networkmanagergame.isNonMasterClientInRoom()) {
            foreach (ActivatedAbility ability in this.activatedAbilities) {
                ability.dots = ability.dotsModifierPl1 + ability.UEOTdotsModifierPl2 + ability.dotsModifierPl2 + ability.UEOTdotsModifierPl1 + ability.printedDots;
            }
        }
    }

    /// <summary>
    /// Red, fully opaque mark. unmark switches it to grey with alpha 0 and also stops the electric
    /// texture.
    /// </summary>
    public void mark() {
        this.cardMark.renderer.material.color = new Color(1f, 0f, 0f, 1f);
    }

    /// <summary>
    /// Only the master forwards the mark to the other side. The local visual comes from mark
    /// itself.
    /// </summary>
    public void sendMark() {
        if (networkmanagergame.isMasterClient()) {
            networkmanagergame.markCard(cardID);
        }
    }

    public void unmark() {
        this.cardMark.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0f);
        electricTexture.stop();
    }

    private void sendUnmark() {
        if (networkmanagergame.isMasterClient()) {
            networkmanagergame.unmarkCard(cardID);
        }

    }

    //This card lights up when its mark is enabled
    public void CardLight() {
        if (isInPlay) {
            this.cardMark.renderer.material.color = new Color(0, 1f, 0f, 1f);
        } else {
            electricTexture.start(Color.green);
        }
    }

    private void sendLight() {
        if (networkmanagergame.isMasterClient()) {
            networkmanagergame.lightCard(cardID);
        }
    }

    /// <summary>
    /// Clears costModifier for both seats but resets only the given seat's constant stat modifiers
    /// and dots modifiers. With endOfTurn it also drops that seat's UEOT modifiers and UEOT dots.
    /// It zeroes timesPerformed on every ability whichever seat is passed.
    /// </summary>
    public virtual void reset(bool endOfTurn, bool firstPlayer) {
        this.costModifier = 0;
        this.removeConstantModifiers(firstPlayer);
        foreach (ActivatedAbility ability in this.activatedAbilities) {
            if (firstPlayer) {
                ability.dotsModifierPl1 = 0;
            } else {
                ability.dotsModifierPl2 = 0;
            }
        }
        if (endOfTurn) {
            this.removeUEOTModifiers(firstPlayer);
            foreach (ActivatedAbility ability in this.activatedAbilities) {
                if (firstPlayer) {
                    ability.UEOTdotsModifierPl1 = 0;
                } else {
                    ability.UEOTdotsModifierPl2 = 0;
                }
                ability.timesPerformed = 0;
            }
        }
    }

    /// <summary>
    /// Returns the card to a neutral state for both seats. setCanBeChoosen(false) runs before
    /// setCanBeTargeted(false) on purpose: the targeted setter unmarks only when canBeChoosen is
    /// already false, so this order makes sure the red mark is cleared. The second-seat clears also
    /// notify the network when the master holds non-empty lists.
    /// </summary>
    public virtual void resetToInitialState() {
        this.reset(true, true);
        this.reset(true, false);
        this.setCanBeChoosen(false, false);
        this.setCanBeChoosen(false, true);
        this.setCanBeTargeted(false, false);
        this.setCanBeTargeted(false, true);
        this.setCanBeSelected(false, false);
        this.setCanBeSelected(false, true);
        this.setCanBeTriggered(false, false);
        this.setCanBeTriggered(false, true);
        this.justEnteredPlay = false;
        this.clearApplicableActions(true);
        this.clearApplicableActions(false);
        this.clearActivableAbilities(true);
        this.clearActivableAbilities(false);
        this.clearTriggerableAbilities(true);
        this.clearTriggerableAbilities(false);
        this.front.highlighted = false;
        this.front.zoomed = false;
    }

    /// <summary>
    /// Resolves the ongoing ability with this card's owner and this card as source. Cards without
    /// one do nothing.
    /// </summary>
    public void resolveOngoingEffects() {
        if (ongoingAbility != null) {
            ongoingAbility.resolve(player, this, null, null, false);
        }
    }

    /// <summary>
    /// Registers each triggered ability on the owner's actions, the opponent's actions, or both
    /// when both flags are set. DESTROY, DAMAGE, WINCOMBAT and ACTIVATEDABILITY have dedicated
    /// action fields. Every other ActionIndex is used as a position in the actions list. The
    /// owner's firstPlayer is passed even when attaching to the opponent.
    /// </summary>
    public void attachTriggers() {
        foreach (TriggerAbility ability in this.triggeredAbilities) {
            if (ability.attachOnSelfAction) {
                if (ability.indexActionAttachedTo == SmartPlayer.ActionIndex.DESTROY) {
                    player.destroyAction.addTriggerAbility(ability, player.firstPlayer);
                } else if (ability.indexActionAttachedTo == SmartPlayer.ActionIndex.DAMAGE) {
                    player.damageAction.addTriggerAbility(ability, player.firstPlayer);
                } else if (ability.indexActionAttachedTo == SmartPlayer.ActionIndex.WINCOMBAT) {
                    player.winCombatAction.addTriggerAbility(ability, player.firstPlayer);
                } else if (ability.indexActionAttachedTo == SmartPlayer.ActionIndex.ACTIVATEDABILITY) {
                    player.activateAbilityAction.addTriggerAbility(ability, player.firstPlayer);
                } else {
                    player.actions[(int) ability.indexActionAttachedTo].addTriggerAbility(ability, player.firstPlayer);
                }
            }
            if (ability.attachOnOpponentAction) {
                if (ability.indexActionAttachedTo == SmartPlayer.ActionIndex.DESTROY) {
                    player.opponent.destroyAction.addTriggerAbility(ability, player.firstPlayer);
                } else if (ability.indexActionAttachedTo == SmartPlayer.ActionIndex.DAMAGE) {
                    player.opponent.damageAction.addTriggerAbility(ability, player.firstPlayer);
                } else if (ability.indexActionAttachedTo == SmartPlayer.ActionIndex.WINCOMBAT) {
                    player.opponent.winCombatAction.addTriggerAbility(ability, player.firstPlayer);
                } else if (ability.indexActionAttachedTo == SmartPlayer.ActionIndex.ACTIVATEDABILITY) {
                    player.opponent.activateAbilityAction.addTriggerAbility(ability, player.firstPlayer);
                } else {
                    player.opponent.actions[(int) ability.indexActionAttachedTo].addTriggerAbility(ability, player.firstPlayer);
                }
            }
        }
    }

    /// <summary>
    /// Plays the damage sound when effects are on and flashes the blast. It returns 0 in Card; the
    /// return type lets overrides report a value.
    /// </summary>
    public virtual int damage() {
        if (GameHelper.fxOn) {
            this.audio.PlayOneShot(damageSound);
        }
        this.emitBlast();
        return 0;
    }

    public virtual void undamage() {
        //nothing
    }

    //UTILITY FUNCTIONS FOR THE AI
    public float getSelectingUF() {
        //Si estamos activando una habilidad, usar la habilidad
        string candidateAction;
        if (activableAbilitiesPlayer2.Count == 0) {
            candidateAction = AIPlayer.actions[applicableActionsPlayer2[0]].ToString();
        } else {
            candidateAction = "ActivateAbilityAction";
        }
        //select drain
        if (candidateAction == "DrainAction") {
            return getSelect_DrainAction();
        }//select deploy gear and weapon
        else if (candidateAction == "DeployAction") {
            return getSelect_DeployAction();
        }//select regroup
        else if (candidateAction == "MoveAction") {
            return getSelect_MoveAction();
        }//select add pool token
        else if (candidateAction == "AddPoolCardAction") {
            return getSelect_AddPoolCardAction();

        }//select draw card
        else if (candidateAction == "DrawAction") {
            return getSelect_DrawAction();

        }//select battle 
        else if (candidateAction == "BattleAction") {
            return getSelect_BattleAction();
        }//select activate ability
        else if (candidateAction == "ActivateAbilityAction") {
            return getSelect_ActivateAbilityAction();

        }//select draw card
        else if (candidateAction == "DrawAction") {
            return getSelect_DrawAction();

        }//select play disrupt
        else if (candidateAction == "PlayInterruptAction") {
            return getSelect_PlayDisruptAction();
        }
        Debug.Log("Card.getSelectingUF() context not considered: " + candidateAction);
        return 0;

    }

    /// <summary>
    /// Scores this card as a target for the action now waiting on one, matched by the action's type
    /// name. Unmatched actions are logged and get a neutral 0.6 rather than 0.
    /// </summary>
    public float getTargetingUF() {
        string candidateAction = AIPlayer.actionWaitingForTarget.GetType().ToString();
        if (candidateAction == "DeployAction") {
            return getTarget_DeployAction();
        }//target regroup
        else if (candidateAction == "MoveAction") {
            return getTarget_MoveAction();

        }//target attrition
        else if (candidateAction == "SufferAttritionAction") {
            return getTarget_SufferAttritionAction();

        }//target casualties
        else if (candidateAction == "SufferCasualtiesAction") {
            return getTarget_SufferCasualtiesAction();

        }//target lose energy
        else if (candidateAction == "LoseEnergyAction") {
            return getTarget_LoseEnergyAction();
        }//target activate ability
        else if (candidateAction == "ActivateAbilityAction") {
            return getTarget_ActivateAbilityAction();
        }//target play disrupt
        else if (candidateAction == "PlayInterruptAction") {
            return getTarget_PlayDisruptAction();

        }
        Debug.Log("Card.getTargetingUF() context not considered: " + candidateAction);
        return 0.6f;
    }

    /// <summary>
    /// Prefers locations that yield little essence. Extract 1 scores 1, 2 scores 0.9, and above 2
    /// scores 0.5 + 1/o (for example 4 gives 0.75). Zero or negative extract is logged as an error
    /// and scores 0.
    /// </summary>
    private float getSelect_DrainAction() {
        int resourceCostModifier = AIPlayer.actions[applicableActionsPlayer2[0]].resourceCostModifier;
        int o = ((Location)this).getEssenceToExtract(AIPlayer.firstPlayer);
        if (o == 1) {
            return 1f;
        }
        if (o == 2) {
            return 0.9f;

        }
        if (o > 2) {
            return 0.5f + 1f / o;
        }
        Debug.LogError("Card.getSelect_DrainAction with extract = " + o);
        return 0;

    }

    /// <summary>
    /// Gear scores 0.6 and weapons 0.7 when resources strictly exceed printedCost, otherwise 0.
    /// Units are scored against the board; every other type scores 0.
    /// </summary>
    private float getSelect_DeployAction() {
        switch (this.type) {
            case Card.Type.GEAR:
                if (player.resourcePile.Count - printedCost > 0) {
                    return 0.6f;
                }
                return 0f;

            case Card.Type.WEAPON:
                if (player.resourcePile.Count - printedCost > 0) {
                    return 0.7f;
                }
                return 0f;

        }
        if (type != Card.Type.UNIT) {
            Debug.Log("Card.getSelect_DeployAction() type not considered(1): " + type.ToString());
            return 0;
        }
        int n_conflictiveAreas = 0, totalConflictiveAreas = 0, n_myRoadblocks = 0, n_emptyArea = 0;
        Unit u = (Unit)this;
        float result = 0.4f;
        int mOwnroadBlocks = 0, mOwnNoRoadBlocks = 0;
        int opRoadblocks = 0;
        int maxCanMove = 100;
        foreach (Location location in player.tableLocations) {
            // A location held only by this player counts as a roadblock when its units total at
            // least 4 skill. A weaker one counts toward mOwnNoRoadBlocks only if the opponent
            // holds more than 3 cards or this unit's force plus armor is at most 9.
            if (location.getUnitsPlayer(player.firstPlayer).Count > 0 && location.getUnitsPlayer(!player.firstPlayer).Count == 0) {
                int villian_skill = 0;
                foreach (Unit villian in location.getUnitsPlayer(player.firstPlayer)) {
                    villian_skill += villian.skill;
                }
                if (villian_skill >= 4) {
                    mOwnroadBlocks++;

                } else {
                    if (player.opponent.hand.Count() > 3 || u.force + u.armor <= 9) {
                        mOwnNoRoadBlocks++;
                    }
                }
            }
            // A location held only by the opponent counts as one of their roadblocks.
            if (location.getUnitsPlayer(player.firstPlayer).Count == 0 && location.getUnitsPlayer(!player.firstPlayer).Count > 0) {
                opRoadblocks++;
            }
        }
        // With exactly enough resources for this card and no weak held location to reinforce,
        // deploying scores 0.
        if (player.resourcePile.Count - printedCost == 0 && mOwnNoRoadBlocks == 0) {
            return 0f;
        }
        List<Unit> candidateUnits = new List<Unit>();
        List<Unit> sortedUnits = new List<Unit>();
        foreach (Card handCard in player.hand) {
            // Candidates are other units in hand of the same subtype that can be paid for together
            // with this card.
            if ((handCard != u && handCard.type == Card.Type.UNIT) && (handCard.subType == subType && player.resourcePile.Count - printedCost - handCard.printedCost >= 0)) {
                candidateUnits.Add((Unit) handCard);
            }
        }
        // Selection sort by skill per printedCost, best first. A cost of 0 with positive skill
        // divides to positive infinity, so such a unit sorts first.
        while (candidateUnits.Count > 0) {
            float bestSkillPerCost = -100f;
            int index = 0;
            int n = 0;
            foreach (Unit candidate in candidateUnits) {
                float skillPerCost = candidate.skill / (float)candidate.printedCost;
                if (skillPerCost > bestSkillPerCost) {
                    bestSkillPerCost = skillPerCost;
                    index = n;
                }
                n++;
            }
            sortedUnits.Add(candidateUnits[index]);
            candidateUnits.RemoveAt(index);
        }
        // Greedily adds sorted units while at least 1 resource would remain. Example: pile 8, this
        // unit costs 3, leaving 5. A cost-2 unit leaves 3 and is taken. A following cost-3 unit
        // would leave 0, so it is skipped.
        int remainingResources = player.resourcePile.Count - u.printedCost;
        int totalSkill = u.skill;
        int totalForce = u.force;
        for (int i = 0; remainingResources > 1 && i < sortedUnits.Count; i++) {
            if (remainingResources - sortedUnits[i].printedCost >= 1) {
                remainingResources -= sortedUnits[i].printedCost;
                totalSkill += sortedUnits[i].skill;
                totalForce += sortedUnits[i].force;
            }
        }
        // A ground unit with airCombat is scored over air locations by the else branch, like an
        // air unit.
        bool hasAirCombat = false;
        if (subType == Card.SubType.GROUND) {
            GroundUnit groundUnit = (GroundUnit) this;
            if (groundUnit.airCombat > 0) {
                hasAirCombat = true;
            }
        }
        if (subType == Card.SubType.GROUND && !hasAirCombat) {
            // Only contested locations of the matching subtype are examined. One location can add
            // 2 to n_conflictiveAreas: with own force 6 and skill 5 against opponent force 5 and
            // skill 3, both tests pass.
            foreach (Location groundLocation in player.tableLocations) {
                if (groundLocation.subType == Card.SubType.GROUND && groundLocation.getUnitsPlayer(player.firstPlayer).Count > 0 && groundLocation.getUnitsPlayer(!player.firstPlayer).Count > 0) {
                    totalConflictiveAreas++;
                    int ownSkill = 0;
                    int ownForce = 0;
                    int opponentSkill = 0;
                    int opponentForce = 0;
                    foreach (Unit ownUnit in groundLocation.getUnitsPlayer(player.firstPlayer)) {
                        ownForce += ownUnit.force;
                        ownSkill += ownUnit.skill;
                    }
                    foreach (Unit opponentUnit in groundLocation.getUnitsPlayer(!player.firstPlayer)) {
                        opponentForce += opponentUnit.force;
                        opponentSkill += opponentUnit.skill;
                    }
                    if (ownForce > opponentForce && ownSkill >= 4) {
                        n_conflictiveAreas++;
                    }
                    if (ownForce >= opponentForce - 2 && ownSkill >= 4 && opponentSkill < 4) {
                        n_conflictiveAreas++;
                    }
                    if (ownForce == 0 && opponentSkill >= 4) {
                        n_emptyArea++;
                    }
                    if (ownForce == 0 && opponentSkill < 4) {
                        n_myRoadblocks++;
                        // maxCanMove keeps the smallest opponent force among weakly held
                        // roadblocks. It starts at 100, so the later check has an effect only when
                        // one was found.
                        if (opponentForce < maxCanMove) {
                            maxCanMove = opponentForce;
                        }
                    }
                }
            }
        }else {
            foreach (Location airLocation in player.tableLocations) {
                if (airLocation.subType == Card.SubType.AIR && airLocation.getUnitsPlayer(player.firstPlayer).Count > 0 && airLocation.getUnitsPlayer(!player.firstPlayer).Count > 0) {
                    totalConflictiveAreas++;
                    int ownSkill = 0;
                    int ownForce = 0;
                    int opponentSkill = 0;
                    int opponentForce = 0;
                    foreach (Unit ownUnit in airLocation.getUnitsPlayer(player.firstPlayer)) {
                        ownForce += ownUnit.force;
                        ownSkill += ownUnit.skill;
                    }
                    foreach (Unit opponentUnit in airLocation.getUnitsPlayer(!player.firstPlayer)) {
                        opponentForce += opponentUnit.force;
                        opponentSkill += opponentUnit.skill;
                    }
                    if (ownForce > opponentForce && ownSkill >= 4) {
                        n_conflictiveAreas++;
                    }
                    if (ownForce >= opponentForce - 2 && ownSkill >= 4 && opponentSkill < 4) {
                        n_conflictiveAreas++;
                    }
                    if (ownForce == 0 && opponentSkill >= 4) {
                        n_emptyArea++;
                    }
                    if (ownForce == 0 && opponentSkill < 4) {
                        n_myRoadblocks++;
                        if (opponentForce < maxCanMove) {
                            maxCanMove = opponentForce;
                        }
                    }
                }
            }
        }
        // Rejects a deploy that would leave too little skill (under 4) when three or more areas
        // are already winnable.
        if (n_conflictiveAreas >= 3 && totalSkill < 4) {
            return 0f;
        }
        if (n_conflictiveAreas + n_myRoadblocks >= 3 && maxCanMove > totalForce) {
            return 0f;
        }
        // Two roadblocks are wanted once more than 2 turns have been played, and one before that.
        int requiredRoadblocks = 1;
        if (TurnHelper.turnsPlayed > 2) {
            requiredRoadblocks++;
        }
        // Adds (skill + force) / printedCost when a contested area is not winning or roadblocks
        // are short. Example: skill 3, force 5, cost 4 gives 0.4 + 2 = 2.4, so scores can exceed
        // 1.
        if ((totalConflictiveAreas > 0 && n_conflictiveAreas < totalConflictiveAreas) || (mOwnroadBlocks < requiredRoadblocks || mOwnroadBlocks < opRoadblocks || mOwnNoRoadBlocks > 0)) {
            result += (u.skill + u.force) / (float)u.printedCost;
        }
        return result;
    }

    /// <summary>
    /// Returns 0 unless isConquerableArea allows another area. Otherwise it takes the best value
    /// over AI locations found in both situation maps where enoughToDeployInHand passes. An area
    /// with own force scores 0.8, or 0.6 for a ground unit with airCombat. An area without own
    /// force scores 0.7, or 0.5 for such a unit.
    /// </summary>
    private float getSelectDeployUnitUF(Unit source, Dictionary<string, Dictionary<string, int>> mySituation, Dictionary<string, Dictionary<string, int>> opponentSituation) {
        bool conquerableArea = this.isConquerableArea();
        if (!conquerableArea) {
            return 0f;
        }
        float result = 0f;
        Dictionary<string, int> opponentArea = null;
        Dictionary<string, int> myArea = null;
        foreach (Location location in ((SmartPlayer)this.AIPlayer).tableLocations) {
            float locationUtility = 0f;
            if (opponentSituation.TryGetValue(location.name, out opponentArea) && mySituation.TryGetValue(location.name, out myArea)) {
                bool enoughToDeploy = enoughToDeployInHand(location, myArea);
                if (enoughToDeploy) {
                    // if the area already has force
                    if ((int) myArea["force"] != 0) {
                        // if the source unit is ground without airCombat or it's air
                        if ((this.subType == Card.SubType.GROUND && ((GroundUnit) this).airCombat == 0) || (this.subType == Card.SubType.AIR)) {
                            locationUtility += 0.8f;
                        } else
                        // if the source unit is ground with airCombat
                        if (this.subType == Card.SubType.GROUND && ((GroundUnit) this).airCombat > 0) {
                            locationUtility += 0.6f;
                        }
                    } else {
                        // if the source unit is ground without airCombat or it's air
                        if ((this.subType == Card.SubType.GROUND && ((GroundUnit) this).airCombat == 0) || (this.subType == Card.SubType.AIR)) {
                            locationUtility += 0.7f;
                        } else
                        // if the source unit is ground with airCombat
                        if ((this.subType == Card.SubType.GROUND && ((GroundUnit) this).airCombat > 0)) {
                            locationUtility += 0.5f;
                        }
                    }
                }
                if (result < locationUtility) {
                    result = locationUtility;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Backtracking search over hand cards for a set that lifts force, skill and armor to all three
    /// MIN_* values. Each recursive call sees only the cards after the current one, so sets are
    /// tried once each rather than in every order. The cost can still grow exponentially with hand
    /// size.
    /// </summary>
    private bool findMINToDeployInHand(int remainResource, int sforce, int sskill, int sarmor, List<Card> remainCards, Card.SubType areaSubType, int capacity) {

        if (sforce >= MIN_FORCE && sskill >= MIN_SKILL && sarmor >= MIN_ARMOR) {
            return true;
        }
        if (remainCards.Count == 0) {
            return false;
        }
        //Cemos las cartas que aun no hemos evaluado

        Card[] remainCardsCopy = new Card[remainCards.Count];
        // The copy lets this level drop cards one by one without changing the caller's list.
        remainCards.CopyTo(remainCardsCopy);
        List<Card> remainC = new List<Card>(remainCardsCopy);
        for (int i = 0; i < remainCards.Count; i++) {
            Card current = remainCards[i];
            remainC.Remove(current);
            if (remainResource - current.cost >= 0) {
                //Provamos introducir la unidad ahora y ver si conjuntamente podemos superar los MIN de posible conquerir

                if ((areaSubType == Card.SubType.GROUND && current.subType == Card.SubType.GROUND) ||
                        (areaSubType == Card.SubType.AIR && current.subType == Card.SubType.AIR)) {
                    // A matching-subtype card adds its force, skill and armor and pays its cost.
                    // An air card also adds one to capacity.
                    if (areaSubType == Card.SubType.AIR && current.subType == Card.SubType.AIR) {
                        capacity += 1;
                    }
                    int new_force = sforce + ((Unit) current).force;
                    int new_skill = sskill + ((Unit) current).skill;
                    int new_armor = sarmor + ((Unit) current).armor;
                    if (findMINToDeployInHand(remainResource - current.cost, new_force, new_skill, new_armor, remainC, areaSubType, capacity)) {
                        return true;
                    }
                }else
                if (areaSubType == Card.SubType.AIR && current.subType == Card.SubType.GROUND && capacity > 0) {
                    int new_force = sforce + ((GroundUnit) current).airCombat;
                    int new_skill = sskill + ((GroundUnit) current).airCombat;
                    capacity -= 1;
                    if (findMINToDeployInHand(remainResource, new_force, new_skill, sarmor, remainC, areaSubType, capacity)) {
                        return true;
                    }
                }
            } else {
                // A card that cannot be paid for is left out, and the search continues with the
                // remaining cards.
                if (findMINToDeployInHand(remainResource, sforce, sskill, sarmor, remainC, areaSubType, capacity)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Checks whether this card plus affordable hand units could cover the location. It starts from
    /// the AI's current totals there plus this card, then calls findMINToDeployInHand with the
    /// resources left after paying this card's cost.
    /// </summary>
    private bool enoughToDeployInHand(Location loc, Dictionary<string, int> myArea) {
        //Recolectamos todos los datos necesarios

        int remainResource = AIPlayer.resourcePile.Count - cost;
        List<Card> myHand = new List<Card>();

        foreach (Card cCard in AIPlayer.hand) {
            if (cCard.type == Card.Type.UNIT) {
                // Ground locations accept ground units. Air locations accept air units and ground
                // units with airCombat.
                if (loc.subType == Card.SubType.GROUND && cCard.subType == Card.SubType.GROUND) {
                    myHand.Add(cCard);
                }
                if (loc.subType == Card.SubType.AIR) {
                    if (cCard.subType == Card.SubType.AIR) myHand.Add(cCard);
                    if (cCard.subType == Card.SubType.GROUND && ((GroundUnit) cCard).airCombat > 0) myHand.Add(cCard);
                }
            }
        }
        myHand.Remove(this);
        int myForce;
        int mySkill;
        int capacity = 0;
        // An air unit, or any unit in a ground area, adds its full force and skill. A ground unit
        // in an air area adds its airCombat to both. Armor always comes from the unit's full
        // armor.
        if (subType == Card.SubType.AIR || loc.subType == Card.SubType.GROUND) {
            myForce = myArea["force"] + ((Unit) this).force;
            mySkill = myArea["skill"] + ((Unit) this).skill;

        } else {
            myForce = myArea["force"] + ((GroundUnit) this).airCombat;
            mySkill = myArea["skill"] + ((GroundUnit) this).airCombat;
        }
        int myArmor = myArea["armor"] + ((Unit) this).armor;
        // Only an air unit opens capacity: the free slots already at the location plus its own
        // capacity. For example, 1 free slot and own capacity 2 give 3. A ground unit in an air
        // area leaves capacity at 0, so no ground cards from hand can board.
        if (subType == Card.SubType.AIR) {
            capacity = getCapacityHere(loc, myArea);
            capacity += ((AirUnit) this).capacity;
        }

        bool mfToDeploy = findMINToDeployInHand(remainResource, myForce, mySkill, myArmor, myHand, loc.subType, capacity);
        return mfToDeploy;

    }

    /// <summary>
    /// Free transport slots among the second player's air units at an air location: the sum of
    /// capacity minus units aboard. For example, units with capacity 2 and 1, one of them carrying
    /// 1 unit, give 2. Ground locations return 0.
    /// </summary>
    private int getCapacityHere(Location loc, Dictionary<string, int> myArea) {
        if (loc.subType == Card.SubType.GROUND) {
            return 0;
        }
        int oa;
        int j = 0;
        foreach (AirUnit airUnit in loc.unitsHerePlayer2) {
            j += (int) airUnit.capacity;
            oa = (int) airUnit.aboardUnits.Count;
            j -= oa;
        }
        return j;
    }

    /// <summary>
    /// Counts AI-side locations that already meet all three MIN_* values, split into ground and
    /// air. An air unit may deploy while fewer than N_CONQUER_AIR air areas are covered. A ground
    /// unit may deploy under N_CONQUER_GROUND, or under N_CONQUER_AIR if it has airCombat. Other
    /// subtypes return false.
    /// </summary>
    private bool isConquerableArea() {
        Dictionary<string, int> areaSituation = null;
        int gAreas = 0;
        int aAreas = 0;

        foreach (Location current in this.AIPlayer.tableLocations) {
            areaSituation = getAreaSituation(false, current.name);
            if (areaSituation["force"] >= MIN_FORCE &&
                    areaSituation["skill"] >= MIN_SKILL &&
                    areaSituation["armor"] >= MIN_ARMOR) {
                if (current.subType == Card.SubType.GROUND) {
                    gAreas++;
                } else {
                    aAreas++;
                }
            }
        }
        if (subType == Card.SubType.AIR) {
            if (aAreas < N_CONQUER_AIR) {
                return true;
            }

        } else {
            if ((subType == Card.SubType.GROUND && gAreas < N_CONQUER_GROUND) || (subType == Card.SubType.GROUND && ((GroundUnit) this).airCombat > 0 && aAreas < N_CONQUER_AIR)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a map from name to force, skill and armor totals for the owner's locations of one
    /// subtype.
    /// </summary>
    private Dictionary<string, Dictionary<string, int>> getSubTypeTableSituation(bool player_side, Card.SubType subt) {
        Dictionary<string, Dictionary<string, int>> r = new Dictionary<string, Dictionary<string, int>>();
        foreach (Card c in this.player.tableLocations) {
            Location cc = (Location) c;
            if (cc.subType == subt) {
                r.Add(cc.name, this.getAreaSituation(player_side, cc.name));
            }
        }
        return r;
    }

    /// <summary>
    /// Sums force, skill and armor of one side's units at the named location into a map with the
    /// keys force, skill and armor, which callers index directly. A null name returns null, and an
    /// unknown name throws from the locations lookup.
    /// </summary>
    private Dictionary<string, int> getAreaSituation(bool player_side, string area) {
        if (area == null)
            return null;
        bool print = false;
        Dictionary<string, int> myArea = new Dictionary<string, int>();
        myArea.Add("force", 0);
        myArea.Add("skill", 0);
        myArea.Add("armor", 0);
        foreach (Unit a in locations[area].getUnitsPlayer(player_side)) {
            myArea["force"] += (int) a.force;
            myArea["skill"] += (int) a.skill;
            myArea["armor"] += (int) a.armor;
        }
        if (print) {
            string s;
            if (player_side) {
                s = "OPPONENT";
            } else {
                s = "AI";
            }
            Debug.Log("getAreaSituation " + s + ": " + area);
            foreach (KeyValuePair<string, int> pair in myArea) {
                Debug.Log(pair.Key + ": " + pair.Value);
            }
        }
        return myArea;
    }

    /// <summary>
    /// Scores this card as the destination for the card being deployed (the waiting action's
    /// source). Locations are scored against a unit source and units against weapon, gear or unit
    /// sources. Anything else is logged and scores 0.
    /// </summary>
    private float getTarget_DeployAction() {
        Card target = AIPlayer.actionWaitingForTarget.source;

        switch (this.type) {
            case Card.Type.LOCATION: {
                float result = 0.5f;
                Location lo = (Location)this;
                // A non-unit source deployed to a location always gets the top score, 1.
                if (target.type != Card.Type.UNIT) {
                    return 1f;
                }
                Unit u = (Unit)target;
                int villain_skills = 0, villain_forces = 0, mycards_skills = 0, mycards_forces = 0;
                List<Unit> _myCards = new List<Unit>();
                List<Unit> myCards = new List<Unit>();

                // Same affordable-units estimate as getSelect_DeployAction: best skill per cost
                // first, then added while at least 1 resource remains.
                foreach (Card item in this.AIPlayer.hand) {
                    if (item != u && item.type == Card.Type.UNIT && item.subType == u.subType && (this.AIPlayer.resourcePile.Count - u.printedCost - item.printedCost) >= 0) {
                        _myCards.Add((Unit) item);
                    }
                }
                // order per utility
                while (_myCards.Count > 0) {
                    float uf = -100;
                    int index = 0;
                    int j = 0;
                    foreach (Unit _u in _myCards) {
                        float newUf = _u.skill / (float) _u.printedCost;
                        if (newUf > uf) {
                            uf = newUf;
                            index = j;
                        }
                        j++;
                    }
                    myCards.Add(_myCards[index]);
                    _myCards.RemoveAt(index);
                }
                int myPoolCards = this.AIPlayer.resourcePile.Count - u.printedCost;
                int mySkill = u.skill;
                int myForce = u.force;
                for (int i = 0; myPoolCards > 1 && i < myCards.Count; i++) {
                    if ((myPoolCards - myCards[i].printedCost) >= 1) {
                        myPoolCards -= myCards[i].printedCost;
                        mySkill += myCards[i].skill;
                        myForce += myCards[i].force;
                    }
                }
                foreach (Unit cu in lo.getUnitsPlayer(!player.firstPlayer)) {
                    villain_skills += cu.skill;
                    villain_forces += cu.force;
                }
                foreach (Unit cu in lo.getUnitsPlayer(player.firstPlayer)) {
                    mycards_skills += cu.skill;
                    mycards_forces += cu.force;
                }
                // Bonuses: +0.4 if the opponent is present with skill under 4; +0.5 if present but
                // weaker in force; +0.3 for an empty location when the estimated skill reaches 4.
                bool move = false;
                if (villain_forces > 0 && villain_skills < 4) {
                    result += 0.4f;
                    move = true;
                }
                if (villain_forces > 0 && villain_forces < mycards_forces) {
                    result += 0.5f;
                    move = true;
                }
                if (villain_forces == 0 && mycards_forces == 0 && mySkill >= 4) {
                    result += 0.3f;
                    move = true;
                }
                // When no bonus applied and the opponent holds more than one card, reinforcing an
                // already held location can add 10. That outweighs every other score, so such a
                // location is strongly preferred.
                if (!move && player.opponent.hand.Count() > 1) {
                    if (mycards_forces <= myForce) {
                        if (mycards_skills < 4 || mySkill >= 4) {
                            if (lo.getUnitsPlayer(player.firstPlayer).Count > 0) {
                                result += 10f;
                            }
                        }
                    }
                    if (villain_forces > 0) {
                        result += 0.1f;
                    }
                }
                return result;
            }
            case Card.Type.UNIT: {
                switch (target.type) {
                    case Card.Type.WEAPON:
                        // this.name is the Unity object name, so a unit whose object is named
                        // Musketeer always takes weapons first. Otherwise units that already carry
                        // attachments score lower, and costlier units higher.
                        if (this.name == "Musketeer") {
                            return 1f;
                        }
                        if (this.attachments.Count > 0) {
                            return 0.5f;
                        }
                        if (this.printedCost > 3) {
                            return 0.8f;
                        }
                        return 0.6f;

                    case Card.Type.GEAR:
                        if (this.attachments.Count > 0) {
                            return 0.5f;
                        }
                        if (this.printedCost > 3) {
                            return 0.8f;
                        }
                        return 0.6f;

                    case Card.Type.UNIT: {
                        // Assumes the deploying unit is a GroundUnit and this card an AirUnit. A
                        // ground unit with airCombat scores 10 as a passenger, plus 0.1 if own
                        // skill here is under 4 and 0.2 if own force trails the opponent. Without
                        // airCombat it scores 0.4.
                        GroundUnit groundU = (GroundUnit)target;

                        float result = 0.4f;
                        if (groundU.airCombat > 0) {
                            result = 10f;
                            int my_skill = 0;
                            int my_force = 0;
                            int villain_skill = 0;
                            int villain_force = 0;
                            AirUnit u = (AirUnit)this;
                            Location lo = u.place;
                            foreach (Unit cu in lo.getUnitsPlayer(player.firstPlayer)) {
                                my_skill += cu.skill;
                                my_force += cu.force;
                            }
                            foreach (Unit cu in lo.getUnitsPlayer(!player.firstPlayer)) {
                                villain_skill += cu.skill;
                                villain_force += cu.force;
                            }
                            if (my_skill < 4) {
                                result += 0.1f;
                            }
                            if (my_force < villain_force) {
                                result += 0.2f;
                            }
                        }
                        return result;
                    }
                    default:
                        Debug.Log("Card.getTarget_DeployAction() deploying to UNIT source type not considered(1): " + target.type.ToString());
                        return 0;

                }
            }
        }
        Debug.Log("Card.getTarget_DeployAction() type not considered(2): " + type.ToString());
        return 0;

    }

    /// <summary>
    /// Caps each stat at its MIN value and divides the capped sum by the MIN total. Example with
    /// MIN 5/4/2 (total 11): area 7/2/1 caps to 5+2+1 = 8 and gives about 0.727. Area 6/5/3 caps to
    /// 11, gives 1 and returns -1, so covered areas score negative. A MIN total of 0 returns 0.
    /// </summary>
    private float getTargetDeployUnitOnLocationUF(Dictionary<string, int> myArea, Dictionary<string, int> oppArea, Unit sourceUnit) {
        bool print = false;

        float result = 0f;

        float totalMinCheck = this.MIN_FORCE + this.MIN_SKILL + this.MIN_ARMOR;

        float force = myArea["force"];
        float skill = myArea["skill"];
        float armor = myArea["armor"];
        if (force > MIN_FORCE) {
            force = MIN_FORCE;
        }
        if (skill > MIN_SKILL) {
            skill = MIN_SKILL;

        }
        if (armor > MIN_ARMOR) {
            armor = MIN_ARMOR;
        }
        if (totalMinCheck != 0f) {
            result = force + skill + armor;
            result /= totalMinCheck;
            if (result >= 1f) {
                return -result;
            }
            return result;
        }
        return 0;

    }

    /// <summary>
    /// Adds 0.15 each when the area's force or skill plus airCombat matches the opponent's. It adds
    /// 0.1 when airCombat lifts skill from under 4 to at least 4, and 0.1 when the opponent's skill
    /// is under 4. It adds 0.2 if the unit carries nothing and 0.3 per same-subtype hand unit still
    /// affordable. The result can exceed 1.
    /// </summary>
    private float getTargetDeployUnitOnUnitUF(Dictionary<string, int> myArea, Dictionary<string, int> oppArea, GroundUnit sourceGroundUnit) {
        bool print = true;

        float result = 0f;


        if (myArea["force"] + sourceGroundUnit.airCombat >= oppArea["force"]) {
            result += 0.15f;
        }
        if (myArea["skill"] + sourceGroundUnit.airCombat >= oppArea["skill"]) {
            result += 0.15f;
        }
        if (myArea["skill"] < 4 && myArea["skill"] + sourceGroundUnit.airCombat >= 4) {
            result += 0.1f;
        }
        if (oppArea["skill"] < 4) {
            result += 0.1f;
        }
        if (sourceGroundUnit.attachments.Count == 0) {
            result += 0.2f;
        }
        foreach (Card c in this.AIPlayer.hand) {
            if (c.type == Card.Type.UNIT && c.subType == sourceGroundUnit.subType) {
                if (c.cost <= this.AIPlayer.resourcePile.Count - sourceGroundUnit.cost) {
                    result += 0.3f;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Debug log of an area's force, skill and armor, with or without its name.
    /// </summary>
    private void printAreaSituation(string areaname, Dictionary<string, int> area) {
        Debug.Log("---BEGIN AREA SITUATION: " + areaname);
        foreach (KeyValuePair<string, int> pair in area) {
            Debug.Log("------" + pair.Key + ": " + pair.Value);
        }
        Debug.Log("---END AREA SITUATION");
    }

    private void printAreaSituation(Dictionary<string, int> area) {
        Debug.Log("---BEGIN AREA SITUATION: ");
        foreach (KeyValuePair<string, int> pair in area) {
            Debug.Log("------" + pair.Key + ": " + pair.Value);
        }
        Debug.Log("---END AREA SITUATION");
    }

    /// <summary>
    /// Scores moving this unit. Units not placed score 0, as do moves the AI cannot pay for: its
    /// resources must be at least the number of side-false units at the current location.
    /// betterForce is true when own force is below the enemy's, and moreMinSkill when enemy skill
    /// is under 4.
    /// </summary>
    private float getSelect_MoveAction() {
        int forceEnemy = 0, forceMine = 0;
        int skillEnemy = 0, skillMine = 0;
        bool needSkill = false, existFriendlyMissing = false;
        bool betterForce = false;
        bool moreMinSkill = false, needRegroup = false;
        bool AdjacentfForceIsBetter = false, survivability = false;
        Unit u = (Unit) this;

        if (u.place != null) {
            Location cardLocation = u.place;
            foreach (Unit cU in cardLocation.getUnitsPlayer(player.firstPlayer)) {
                forceMine += cU.force;
                skillMine += cU.skill;
            }
            foreach (Unit cU in cardLocation.getUnitsPlayer(!player.firstPlayer)) {
                forceEnemy += cU.force;
                skillEnemy += cU.skill;
            }

            if (skillMine < 4) {
                needSkill = true;
            }
            if (forceMine < forceEnemy) {
                betterForce = true;
            }
            if (skillEnemy < 4) {
                moreMinSkill = true;
            }
            if (this.AIPlayer.resourcePile.Count >= cardLocation.getUnitsPlayer(false).Count) {
                needRegroup = true;
            }
            if (this.AIPlayer.resourcePile.Count >= cardLocation.getUnitsPlayer(false).Count * 2) {
                existFriendlyMissing = true;
            }


            if (!needRegroup) {
                return 0;
            }

            List<Location> candidates = new List<Location>();

            // With twice the resources needed, or for an air unit, every other location of the
            // same subtype is a candidate. Otherwise only adjacent ones are.
            if (existFriendlyMissing || u.subType == Card.SubType.AIR) {
                foreach (Location item in player.tableLocations) {
                    if (item.subType == u.subType && item != u.place) {
                        candidates.Add(item);
                    }
                }
            }else {
                candidates = getAdjacentLocations(cardLocation);
            }
            // The flag is set if any candidate would let this unit match the enemy's force, bring
            // own skill to 4, or move away from enemy skill of 4 or more toward skill under 4.
            foreach (Location c in candidates) {
                forceMine = 0;
                skillMine = 0;
                forceEnemy = 0;
                skillEnemy = 0;
                foreach (Unit cU in c.getUnitsPlayer(player.firstPlayer)) {
                    forceMine += cU.force;
                    skillMine += cU.skill;
                }
                foreach (Unit cU in c.getUnitsPlayer(!player.firstPlayer)) {
                    forceEnemy += cU.force;
                    skillEnemy += cU.skill;
                }
                if (betterForce && forceMine + u.force >= forceEnemy) {
                    AdjacentfForceIsBetter = true;
                }
                if (needSkill && skillMine + u.skill >= 4) {
                    AdjacentfForceIsBetter = true;
                }
                if (!moreMinSkill && skillEnemy < 4) {
                    AdjacentfForceIsBetter = true;
                }
            }

            // Example: outforced, own skill under 4 and enemy skill at least 4 scores 1. Outforced
            // with enough own skill scores 0.8. Any other case where a candidate helps scores 0.6.
            if (AdjacentfForceIsBetter) {
                if (!moreMinSkill && betterForce && needSkill) {
                    return 1f;
                }
                if (betterForce) {
                    if (!needSkill || moreMinSkill) {
                        return 0.8f;
                    }
                }
                return 0.6f;
            }
        }
        return 0f;
    }

    /// <summary>
    /// Scores a location as a move destination, with side false as own and true as enemy. The first
    /// matching case wins. Own units that are outforced while the enemy has skill 4 and own skill
    /// is under 4 score 1. Outforced scores 0.9, own skill under 4 scores 0.8, and a contested
    /// location where own force leads scores 0.7. Every other location scores 0.6, and
    /// non-locations score 0.
    /// </summary>
    private float getTarget_MoveAction() {
        Card source = AIPlayer.actionWaitingForTarget.source;
        if (this.type == Card.Type.LOCATION) {
            Location lo = (Location) this;
            int mySkill = 0, myForce = 0;
            int enemySkill = 0, enemyForce = 0;
            foreach (Unit cU in lo.getUnitsPlayer(false)) {
                myForce += cU.force;
                mySkill += cU.skill;
            }
            foreach (Unit cU in lo.getUnitsPlayer(true)) {
                enemyForce += cU.force;
                enemySkill += cU.skill;
            }
            if (lo.getUnitsPlayer(false).Count > 0 && enemyForce > myForce && enemySkill >= 4 && mySkill < 4) {
                return 1f;
            }
            if (lo.getUnitsPlayer(false).Count > 0 && enemyForce > myForce) {
                return 0.9f;
            }
            if (lo.getUnitsPlayer(false).Count > 0 && mySkill < 4) {
                return 0.8f;
            }
            if (lo.getUnitsPlayer(false).Count > 0 && lo.getUnitsPlayer(true).Count > 0 && myForce > enemyForce) {
                return 0.7f;
            }
            return 0.6f;
        }
        return 0f;
    }

    /// <summary>
    /// Adjacency is based on names. A location whose name contains Center neighbours both flanks of
    /// its subtype, and any other location neighbours only its subtype's center. The keys used here
    /// must exist in the lookup.
    /// </summary>
    public List<Location> getAdjacentLocations(Location cardLocation) {
        List<Location> result = new List<Location>();
        if (cardLocation.name.Contains("Center")) {
            if (cardLocation.subType == Card.SubType.GROUND) {
                result.Add(locations["GroundLeftFlank"]);
                result.Add(locations["GroundRightFlank"]);
            } else {
                result.Add(locations["AirLeftFlank"]);
                result.Add(locations["AirRightFlank"]);
            }
        } else if (cardLocation.subType == Card.SubType.GROUND) {
            result.Add(locations["GroundCenterFlank"]);
        } else {
            result.Add(locations["AirCenterFlank"]);
        }
        return result;
    }

    /// <summary>
    /// Returns the first AI table location whose second-player units include the card, or null.
    /// </summary>
    private Location getCardArea(Card c) {
        foreach (Location lo in this.AIPlayer.tableLocations) {
            if (lo.unitsHerePlayer2.Contains(c)) {
                return lo;
            }
        }
        return null;
    }

    /// <summary>
    /// Remaining life is deck, resource pile and consumed pile plus half the hand, with integer
    /// division, so a hand of 5 counts 2.
    /// </summary>
    private int getLife(bool opponentSide) {
        if (!opponentSide) {
            return player.mainDeck.Count + player.resourcePile.Count + player.consumedPile.Count + player.hand.Count() / 2;
        }
        return player.opponent.mainDeck.Count + player.opponent.resourcePile.Count + player.opponent.consumedPile.Count + player.opponent.hand.Count() / 2;
    }

    /// <summary>
    /// Total of force, skill and armor in an area map. The Location overload reads the owner's
    /// side.
    /// </summary>
    private int getSum(Dictionary<string, int> area) {
        return area["force"] + area["skill"] + area["armor"];
    }

    private int getSum(Location loc) {
        Dictionary<string, int> area = getAreaSituation(player.firstPlayer, loc.name);
        return area["force"] + area["skill"] + area["armor"];
    }

    /// <summary>
    /// Adds up force, skill and armor on the owner's side over all AI locations of one subtype.
    /// </summary>
    private int getSumTotal(Card.SubType st) {
        Dictionary<string, int> area;
        int total = 0;
        foreach (Location lo in this.AIPlayer.tableLocations) {
            if (st == lo.subType) {
                area = getAreaSituation(player.firstPlayer, lo.name);
                total += area["force"] + area["skill"] + area["armor"];
            }
        }
        return total;
    }

    /// <summary>
    /// True when my total is more than DIFF below the opponent's. A null opponent area counts as 0.
    /// Example with DIFF 3: 10 against 14 differs by -4, which is true; 10 against 13 differs by
    /// -3, which is false.
    /// </summary>
    private bool checkInferiority(Dictionary<string, int> myArea, Dictionary<string, int> oppArea) {
        int mySum = myArea["force"] + myArea["skill"] + myArea["armor"];
        int oppSum = 0;
        if (oppArea != null) {
            oppSum = oppArea["force"] + oppArea["skill"] + oppArea["armor"];
        }
        int difference = mySum - oppSum;
        if (difference < -DIFF) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of checkInferiority: true when my total exceeds the opponent's by more than DIFF.
    /// Here oppArea must not be null.
    /// </summary>
    private bool checkSuperiority(Dictionary<string, int> myArea, Dictionary<string, int> oppArea) {
        int mySum = myArea["force"] + myArea["skill"] + myArea["armor"];
        int oppSum = oppArea["force"] + oppArea["skill"] + oppArea["armor"];
        int difference = mySum - oppSum;
        if (difference > DIFF) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For a non-location card, my side is the owner's seat and the opponent's side the other seat.
    /// A location card swaps them.
    /// </summary>
    private bool checkInferiority(Location area) {
        bool mySide = player.firstPlayer;
        bool opponentSide = player.opponent.firstPlayer;
        if (this.type == Card.Type.LOCATION) {
            mySide = !mySide;
            opponentSide = !opponentSide;
        }
        Dictionary<string, int> myArea = getAreaSituation(!opponentSide, area.name);
        Dictionary<string, int> oppArea = getAreaSituation(!mySide, area.name);
        int mySum = myArea["force"] + myArea["skill"] + myArea["armor"];
        int oppSum = oppArea["force"] + oppArea["skill"] + oppArea["armor"];
        int difference = mySum - oppSum;
        if (difference < -DIFF) {
            return true;
        }
        return false;
    }

    private bool checkSuperiority(Location area) {
        bool mySide = player.firstPlayer;
        bool opponentSide = player.opponent.firstPlayer;
        if (this.type == Card.Type.LOCATION) {
            mySide = !mySide;
            opponentSide = !opponentSide;
        }
        Dictionary<string, int> myArea = getAreaSituation(!opponentSide, area.name);
        Dictionary<string, int> oppArea = getAreaSituation(!mySide, area.name);
        int mySum = myArea["force"] + myArea["skill"] + myArea["armor"];
        int oppSum = oppArea["force"] + oppArea["skill"] + oppArea["armor"];
        int difference = mySum - oppSum;
        if (difference > DIFF) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when my side at the location meets all three MIN values. Sides are chosen as in
    /// checkInferiority.
    /// </summary>
    private bool checkCovered(Location area) {
        bool mySide = player.firstPlayer;
        bool opponentSide = player.opponent.firstPlayer;
        if (this.type == Card.Type.LOCATION) {
            mySide = !mySide;
            opponentSide = !opponentSide;
        }
        Dictionary<string, int> myArea = getAreaSituation(!opponentSide, area.name);
        if (myArea["force"] < MIN_FORCE) {
            return false;
        }
        if (myArea["skill"] < MIN_SKILL) {
            return false;
        }
        if (myArea["armor"] < MIN_ARMOR) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// False when the AI cannot pay one resource per unit here. Otherwise true if any adjacent
    /// location is not inferior for the owner's side.
    /// </summary>
    private bool canEscapeSafe(Location cardLocation) {
        int resources = this.AIPlayer.resourcePile.Count;
        int unitsHere = cardLocation.unitsHerePlayer2.Count;
        if (resources < unitsHere) {
            return false;
        }
        Dictionary<string, int> myArea, oppArea;
        List<Location> adjacents = getAdjacentLocations(cardLocation);
        foreach (Location lo in adjacents) {
            myArea = getAreaSituation(player.firstPlayer, lo.name);
            oppArea = getAreaSituation(player.opponent.firstPlayer, lo.name);
            if (!checkInferiority(myArea, oppArea)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the helper locations for the given place. Ground center uses both ground flanks, and a
    /// ground flank uses only the ground center. Air center uses both air flanks, and an air flank
    /// uses the air center and the other air flank. It then gathers the second player's units at
    /// each location and asks canHelp.
    /// </summary>
    private bool canComeHelp(Location cardLocation) {
        Location helperLocation = null;
        int resources = player.resourcePile.Count;
        List<Card> helpedCards = cardLocation.unitsHerePlayer2.getCards();
        List<Card> helperCards1 = new List<Card>();
        List<Card> helperCards2 = new List<Card>();
        List<Card> allHelperCards = new List<Card>();
        Dictionary<string, int> oppHelpedArea, oppHelperArea1, oppHelperArea2;
        string helperName1, helperName2;
        if (cardLocation.subType == Card.SubType.GROUND) {
            if (cardLocation.name.Contains("Center")) {
                helperName1 = "GroundLeftFlank";
                helperName2 = "GroundRightFlank";
            } else {
                helperName1 = "GroundCenterFlank";
                helperName2 = null;
            }
        } else if (cardLocation.name.Contains("Center")) {
            helperName1 = "AirLeftFlank";
            helperName2 = "AirRightFlank";
        } else if (cardLocation.name.Equals("AirLeftFlank")) {
            helperName1 = "AirCenterFlank";
            helperName2 = "AirRightFlank";
        } else {
            helperName1 = "AirCenterFlank";
            helperName2 = "AirLeftFlank";
        }
        oppHelpedArea = getAreaSituation(player.opponent.firstPlayer, cardLocation.name);
        oppHelperArea1 = getAreaSituation(player.opponent.firstPlayer, helperName1);
        if (locations.TryGetValue(helperName1, out helperLocation)) {
            helperCards1 = helperLocation.unitsHerePlayer2.getCards();
            allHelperCards = helperLocation.unitsHerePlayer2.getCards();
        }
        // With no second helper name, getAreaSituation returns null, and checkInferiority then
        // treats the opponent side as empty.
        oppHelperArea2 = getAreaSituation(player.opponent.firstPlayer, helperName2);
        if (helperName2 != null && locations.TryGetValue(helperName2, out helperLocation)) {
            helperCards2 = helperLocation.unitsHerePlayer2.getCards();
            allHelperCards.AddRange(helperLocation.unitsHerePlayer2.getCards());
        }
        return canHelp(resources, helpedCards, helperCards1, helperCards2, oppHelpedArea, oppHelperArea1, oppHelperArea2, allHelperCards);
    }

    /// <summary>
    /// Backtracking search. It returns true once none of the helped or helper areas is inferior.
    /// Otherwise it tries moving each helper unit into the helped group for one resource, recurses,
    /// and undoes the move if that fails. The lists are copied first so the caller's lists stay
    /// unchanged.
    /// </summary>
    private bool canHelp(int remainResources, List<Card> helpedCards, List<Card> helperCards1, List<Card> helperCards2, Dictionary<string, int> oppHelpedArea, Dictionary<string, int> oppHelperArea1, Dictionary<string, int> oppHelperArea2, List<Card> allHelperCards) {
        Dictionary<string, int> helpedArea = getAreaSituation(helpedCards);
        Dictionary<string, int> helperArea1 = getAreaSituation(helperCards1);
        Dictionary<string, int> helperArea2 = getAreaSituation(helperCards2);
        bool helpedInferior = checkInferiority(helpedArea, oppHelpedArea);
        bool helper1Inferior = checkInferiority(helperArea1, oppHelperArea1);
        bool helper2Inferior = checkInferiority(helperArea2, oppHelperArea2);
        if (!helpedInferior && !helper1Inferior && !helper2Inferior) {
            return true;
        }
        if (remainResources == 0) {
            if (helpedInferior || helper1Inferior || helper2Inferior) {
                return false;
            }
        }
        Card[] copy = new Card[helperCards1.Count];
        helperCards1.CopyTo(copy);
        List<Card> remainHelpers1 = new List<Card>(copy);
        copy = new Card[helperCards2.Count];
        helperCards2.CopyTo(copy);
        List<Card> remainHelpers2 = new List<Card>(copy);
        copy = new Card[helpedCards.Count];
        helpedCards.CopyTo(copy);
        List<Card> newHelped = new List<Card>(copy);
        copy = new Card[allHelperCards.Count];
        allHelperCards.CopyTo(copy);
        List<Card> remainAll = new List<Card>(copy);
        for (int i = 0; i < allHelperCards.Count; i++) {
            Card current = allHelperCards[i];
            remainAll.Remove(current);
            if (remainResources - 1 >= 0) {
                bool fromFirst = false;
                if (remainHelpers1.Contains(current)) {
                    fromFirst = true;
                    remainHelpers1.Remove(current);
                } else if (remainHelpers2.Contains(current)) {
                    remainHelpers2.Remove(current);
                }
                newHelped.Add(current);
                if (canHelp(remainResources - 1, newHelped, remainHelpers1, remainHelpers2, oppHelpedArea, oppHelperArea1, oppHelperArea2, remainAll)) {
                    return true;
                }
                if (fromFirst) {
                    remainHelpers1.Add(current);
                } else {
                    remainHelpers2.Add(current);
                }
                newHelped.Remove(current);
            } else if (canHelp(remainResources, helpedCards, helperCards1, helperCards2, oppHelpedArea, oppHelperArea1, oppHelperArea2, remainAll)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums force, skill and armor over a card list. Every card must be a Unit.
    /// </summary>
    private Dictionary<string, int> getAreaSituation(List<Card> cards) {
        Dictionary<string, int> area = new Dictionary<string, int>();
        area["force"] = 0;
        area["skill"] = 0;
        area["armor"] = 0;
        foreach (Card c in cards) {
            area["force"] += ((Unit) c).force;
            area["skill"] += ((Unit) c).skill;
            area["armor"] += ((Unit) c).armor;
        }
        return area;
    }

    /// <summary>
    /// True only when cardLocation's name contains Center. It is false in every other case.
    /// </summary>
    private bool isAdjacentLocation(Location cardLocation, Location targetLocation) {
        if (cardLocation.name.Contains("Center")) {
            return true;
        }
        if (targetLocation.name.Contains("Center")) {
            return false;
        }
        return false;
    }

    /// <summary>
    /// No pool card is added once pool tokens reach N_POOL, or when the hand has shrunk to
    /// N_MIN_HAND after turn 4. Otherwise weapons score 0.9, disrupts 0.8, gear other than
    /// FireBlessing 0.7 and units 0.6. Other cards are logged and score 0.
    /// </summary>
    private float getSelect_AddPoolCardAction() {
        if (this.AIPlayer.getTotalPoolToken() >= N_POOL) {
            return 0f;
        }
        if (this.AIPlayer.hand.Count() <= N_MIN_HAND && TurnHelper.turnsPlayed > 4) {
            return 0f;
        }
        if (type == Card.Type.WEAPON) {
            return 0.9f;
        }
        if (type == Card.Type.DISRUPT) {
            return 0.8f;
        }
        if (type == Card.Type.GEAR && this.name != "FireBlessing") {
            return 0.7f;
        }
        if (type == Card.Type.UNIT) {
            return 0.6f;
        }
        Debug.LogError("Card.cs, getSelect_AddPoolCardAction type of card not considered");
        return 0f;
    }

    /// <summary>
    /// Drawing always scores 0.
    /// </summary>
    private float getSelect_DrawAction() {
        return 0f;
    }

    /// <summary>
    /// Uses the first triggered ability's utility function, or enterPlayTrigger's when there are no
    /// triggered abilities. If the first triggered ability has no function, the result is 0 and
    /// enterPlayTrigger is not tried.
    /// </summary>
    public float getTriggeringUF() {
        if (this.triggeredAbilities.Count > 0) {
            if (this.triggeredAbilities[0].selectUFunction != null) {
                return this.triggeredAbilities[0].selectUFunction.getUtility(this.player, this);
            }
        }else if (enterPlayTrigger != null && enterPlayTrigger.selectUFunction != null) {
            return enterPlayTrigger.selectUFunction.getUtility(this.player, this);
        }

        return 0;
    }

    /// <summary>
    /// Scores starting a battle at this location for the AI seat. Matching force with skill 4
    /// scores 1. More force while both sides have skill under 4 scores 0.8. More than 5 extra force
    /// scores 0.6. Otherwise 0.
    /// </summary>
    private float getSelect_BattleAction() {
        int my_skills = 0;
        int my_forces = 0;
        int villain_skills = 0, villain_forces = 0;
        Location loc = (Location) this;
        foreach (Unit unit in loc.getUnitsPlayer(this.AIPlayer.firstPlayer)) {
            my_forces += unit.force;
            my_skills += unit.skill;
        }
        foreach (Unit unit in loc.getUnitsPlayer(!this.AIPlayer.firstPlayer)) {
            villain_forces += unit.force;
            villain_skills += unit.skill;
        }
        if (my_forces >= villain_forces && my_skills >= 4) {
            return 1f;
        }
        if (my_forces > villain_forces && my_skills < 4 && villain_skills < 4) {
            return 0.8f;
        }
        if (my_forces > villain_forces + 5) {
            return 0.6f;
        }
        return 0f;
    }

    /// <summary>
    /// Higher scores mean a better unit to lose. It starts at 100 - printedCost + attachment costs,
    /// so cost 3 with attachments costing 2 gives 99. Attrition exactly equal to armor adds 100.
    /// Attrition above armor subtracts the excess / 10, unless an own unit here has armor at least
    /// equal to the attrition, which returns 0. A ground unit aboard without airCombat is set to
    /// 100.
    /// </summary>
    private float getTarget_SufferAttritionAction() {
        Unit u = (Unit)this;
        int att = GameHelper.combatLocation.getAttrition(this.AIPlayer.firstPlayer);
        int attachmentsCost = 0;

        foreach (Card c in attachments) {
            attachmentsCost += c.printedCost;
        }

        float result = 100f - printedCost + attachmentsCost;

        if (att - u.armor == 0) {
            result += 100f;
        } else if ((att - u.armor) > 0 && u.place != null) {
            foreach (Unit cu in u.place.getUnitsPlayer(player.firstPlayer)) {
                if (cu.armor >= att) {
                    return 0f;
                }
            }
            result -= (att - u.armor) / 10f;
        } else {
            result -= ((u.armor - att) / 10f) * 2;
        }

        if (u.subType == Card.SubType.GROUND) {
            GroundUnit gu = (GroundUnit)u;
            if (gu.aboard != null && gu.airCombat == 0) {
                result = 100f;
            }
        }
        return result;
    }

    /// <summary>
    /// Scores this card as a casualty, starting at 1. On the first player's turn, an in-play unit
    /// loses (casualties - armor) / 10. When armor covers the casualties, the score is instead 1 -
    /// 0.2 × (armor - casualties): casualties 5 and armor 2 give 0.7, casualties 2 and armor 4 give
    /// 0.6. Weapons and units aboard each cost 0.1.
    /// </summary>
    private float getTarget_SufferCasualtiesAction() {

        float result = 1f;
        Location gameCombatLocation = GameHelper.combatLocation;
        int cas = gameCombatLocation.getCasualties(this.AIPlayer.firstPlayer);
        if (TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN) {
            if (this.isInPlay) {
                Unit targetUnit = (Unit)this;
                if (cas - targetUnit.armor > 0) {
                    result -= (cas - targetUnit.armor) / 10f;
                } else {
                    result = 1f - (targetUnit.armor - cas) / 10f * 2f;
                }
                if (targetUnit.getWeapons().Count > 0) {
                    result -= 0.1f;
                }
                if (targetUnit.subType == Card.SubType.AIR) {
                    AirUnit au = (AirUnit)targetUnit;
                    if (au.aboardUnits.Count > 0) {
                        result -= 0.1f;
                    }
                }
                return result;
            } else {
                // For a card in hand: with casualties under 4 and more than 10 resources left, a
                // unit scores 0.5. With more than 4 casualties and more than 10 resources, any
                // card scores 0.3. Exactly 4 keeps 1. A card outside play and hand scores 0.5, or
                // 0 when under 5 resources remain.
                if (player.hand.Contains(this)) {
                    if (cas < 4) {
                        if (this.AIPlayer.getTotalResourcesLeft() > 10) {
                            if (type == Card.Type.UNIT) {
                                result -= 0.5f;
                            }
                        }
                        return result;
                    } else {
                        if (cas > 4) {
                            if (this.AIPlayer.getTotalResourcesLeft() > 10) {
                                result -= 0.7f;
                            }
                        }
                        return result;
                    }
                } else {
                    if (player.getTotalResourcesLeft() < 5) {
                        return 0f;
                    }
                    return 0.5f;
                }
            }
        }else {
            // On the other turn, an in-play unit compares the AI's force and armor at the combat
            // location with the other side's force. When the unit is not outforced, it uses the
            // same armor formula as above.
            if (this.isInPlay) {
                int myForce = 0, myArmor = 0;
                int callerForce = 0;
                Unit u = (Unit)this;
                foreach (Unit c in gameCombatLocation.getUnitsPlayer(this.AIPlayer.firstPlayer)) {
                    myForce += c.force;
                    myArmor += c.armor;
                }
                foreach (Unit c in gameCombatLocation.getUnitsPlayer(!this.AIPlayer.firstPlayer)) {
                    callerForce += c.force;
                }
                if (callerForce > myForce) {
                    if (myArmor >= callerForce) {
                        return 1f;
                    }
                }else {
                    if (cas - u.armor > 0) {
                        result -= (cas - u.armor) / 10f;
                    } else {
                        result = 1f - (u.armor - cas) / 10f * 2f;
                    }
                    if (u.getWeapons().Count > 0) {
                        result -= 0.1f;
                    }
                    if (u.subType == Card.SubType.AIR) {
                        AirUnit au = (AirUnit)u;
                        if (au.aboardUnits.Count > 0) {
                            result -= 0.1f;
                        }
                    }
                    return result;
                }
            } else {
                if(player.hand.Contains(this)) {
                    if (cas < 4) {
                        if (this.AIPlayer.getTotalResourcesLeft() > 10) {
                            if (type == Card.Type.UNIT) {
                                result -= 0.5f;
                            }
                        }
                        return result;

                    } else {
                        if (cas > 4) {
                            if (this.AIPlayer.getTotalResourcesLeft() > 10) {
                                result -= 0.7f;
                            }
                        }
                        return result;
                    }

                } else {
                    if (player.getTotalResourcesLeft() < 5) {
                        return 0f;
                    }
                    return 0.5f;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Scores this card for energy loss. A card outside the AI hand scores 1 when total resources
    /// reach 20 minus a random 0 to 4, that is a threshold from 16 to 20; otherwise it scores 0. In
    /// hand, units score 0.5 and others 0.6. Cards costing 6 or more rise to 0.9 while pool tokens
    /// are under 7, and cards costing over 6 lose 0.1 once pool tokens reach 7.
    /// </summary>
    private float getTarget_LoseEnergyAction() {
        float result = 0f;
        int ar = UnityEngine.Random.Range(0, 5);

        if (!this.AIPlayer.hand.Contains(this)) {
            if (this.AIPlayer.getTotalResourcesLeft() >= (20 - ar)) {
                result = 1f;
            }
        } else {
            if (this.type == Card.Type.UNIT) {
                result = 0.5f;
            } else {
                result = 0.6f;
            }
            if (this.AIPlayer.getTotalPoolToken() < 7) {
                if (this.printedCost >= 6) {
                    result = 0.9f;
                }
            } else if (((Card) this).printedCost > 6) {
                result -= 0.1f;
            }
            if (result < 0f) {
                result = 0f;
            }
        }
        return result;
    }

    /// <summary>
    /// Only an activable index of 0 is scored, using the first activated ability's select function.
    /// Other indices score 0.
    /// </summary>
    private float getSelect_ActivateAbilityAction() {
        if (this.activableAbilitiesPlayer2[0] == 0) {
            if (this.activatedAbilities[0].selectUFunction != null) {
                return this.activatedAbilities[0].selectUFunction.getUtility(this.player, this);
            }
        }
        return 0;
    }

    /// <summary>
    /// Delegates to the first activated ability of the card waiting for a target, asking it to
    /// score this card for the AI seat.
    /// </summary>
    private float getTarget_ActivateAbilityAction() {
        return AIPlayer.actionWaitingForTarget.source.activatedAbilities[0].targetUFunction.getUtility(AIPlayer, this);
    }

    /// <summary>
    /// This card must be an Interrupt. Without a select function it scores 0.
    /// </summary>
    private float getSelect_PlayDisruptAction() {
        Interrupt inte = (Interrupt) this;
        if (inte.selectUFunction != null) {
            return inte.selectUFunction.getUtility(player, this);
        }
        return 0f;
    }

    private float getTarget_PlayDisruptAction() {
        Interrupt thisAbility = (Interrupt) AIPlayer.actionWaitingForTarget.source;
        return thisAbility.targetUFunction.getUtility(AIPlayer, this);
    }

    //END

    public void setCanBeTargeted(bool value, bool firstPlayer) {
        if (Debug.isDebugBuild) {
            string playerShow;
            if (firstPlayer) {
                playerShow = "Server";
            }else {
                playerShow = "Client";
            }
            if (this.name != null && player != null) {
                if (firstPlayer && canBeTargeted != value) {
                    player.writeDebug("Card: " + this.name + " " + playerShow + " setCanBeTargeted to " + value);
                }
                if (!firstPlayer && clientCanBeTargeted != value) {
                    player.writeDebug("Card: " + this.name + " " + playerShow + " setCanBeTargeted to " + value);
                }
            }
        }

        if (value) {
            if (player.mainDeck.Contains(this)) {
                player.mainDeck.startEmittingHalo(this.player.firstPlayer);
            } else if (player.resourcePile.Contains(this)) {
                player.resourcePile.startEmittingHalo(this.player.firstPlayer);
            } else if (player.consumedPile.Contains(this)) {
                player.consumedPile.startEmittingHalo(this.player.firstPlayer);
            }
        }
        // For the first seat, clearing the flag keeps the red mark while canBeChoosen still needs
        // it. For the second seat, the master forwards only real changes, and a non-master side
        // records the value only when playing the AI.
        if (firstPlayer) {
            this.canBeTargeted = value;
            if (value) {
                this.mark();
            } else if (!this.canBeChoosen){
                this.unmark();
            }
        } else {
            if (networkmanagergame == null) {
                networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
            }
            if (networkmanagergame.isMasterClient()) {
                if (this.clientCanBeTargeted != value) {
                    this.clientCanBeTargeted = value;
                    this.networkmanagergame.canBeTargetedCard(cardID, value);
                }
            } else {
                if (GameHelper.usingAI) {
                    this.clientCanBeTargeted = value;
                }
            }
        }
    }

    /// <summary>
    /// For the first seat, true shows the energy ring, and false hides it only if the card was
    /// triggerable. For the second seat, the value is stored and the master forwards it only when
    /// it changes.
    /// </summary>
    public void setCanBeTriggered(bool value, bool firstPlayer) {
        if (Debug.isDebugBuild) {
            string playerShow;
            if (firstPlayer) {
                playerShow = "Server";
            } else {
                playerShow = "Client";
            }
            if (this.name != null && player != null) {
                if (firstPlayer && canBeTriggered != value) {
                    player.writeDebug("Card: " + this.name + " " + playerShow + " setCanBeTriggered to " + value);
                }
                if (!firstPlayer && clientCanBeTriggered != value) {
                    player.writeDebug("Card: " + this.name + " " + playerShow + " setCanBeTriggered to " + value);
                }
            }
        }
        if (firstPlayer) {
            if (value) {
                startEmitRing();
            } else {
                if (canBeTriggered) {
                    stopEmitRing();
                }
            }
            this.canBeTriggered = value;
        } else {
            if (this.clientCanBeTriggered != value) {
                this.clientCanBeTriggered = value;
                if (networkmanagergame.isMasterClient()) {
                    if (clientCanBeTriggered) {
                        networkmanagergame.canBeTriggeredCard(cardID, value);
                    } else {
                        networkmanagergame.canBeTriggeredCard(cardID, value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For the first seat, true lights the card green, and false unmarks only if it was selectable.
    /// unmark also clears a red mark. For the second seat, the handling matches setCanBeTargeted.
    /// </summary>
    public void setCanBeSelected(bool value, bool firstPlayer) {
        if (Debug.isDebugBuild) {
            string playerShow;
            if (firstPlayer) {
                playerShow = "Server";
            } else {
                playerShow = "Client";
            }
            if (this.name != null && player != null) {
                if (firstPlayer && canBeSelected != value) {
                    player.writeDebug("Card: " + this.name + " " + playerShow + " setCanBeSelected to " + value);
                }
                if (!firstPlayer && clientCanBeSelected != value) {
                    player.writeDebug("Card: " + this.name + " " + playerShow + " setCanBeSelected to " + value);
                }
            }
        }
        if (firstPlayer) {
            if (value) {
                this.CardLight();
            } else {
                if (canBeSelected) {
                    this.unmark();
                }
            }
            this.canBeSelected = value;
        } else {
            if (networkmanagergame.isMasterClient()) {
                if (this.clientCanBeSelected != value) {
                    this.clientCanBeSelected = value;
                    this.networkmanagergame.canBeSelectedCard(cardID, value);
                }
            } else {
                if (GameHelper.usingAI) {
                    this.clientCanBeSelected = value;
                }
            }
        }
    }

    /// <summary>
    /// For the first seat, true shows the red mark. False unmarks only if the card was choosable
    /// and is not also targetable, so a targeting mark stays. For the second seat, the master
    /// forwards each change.
    /// </summary>
    public void setCanBeChoosen(bool value, bool firstPlayer) {
        if (Debug.isDebugBuild) {
            string playerShow;
            if (firstPlayer) {
                playerShow = "Server";
            } else {
                playerShow = "Client";
            }
            if (this.name != null && player != null) {
                if (firstPlayer && canBeChoosen != value) {
                    player.writeDebug("Card: " + this.name + " " + playerShow + " setCanBeChoosen to " + value);
                }
                if (!firstPlayer && clientCanBeChoosen != value) {
                    player.writeDebug("Card: " + this.name + " " + playerShow + " setCanBeChoosen to " + value);
                }
            }
        }
        if (firstPlayer) {
            if (value) {
                this.mark();
            } else {
                if (canBeChoosen && !canBeTargeted) {
                    this.unmark();
                }
            }
            this.canBeChoosen = value;
        } else {
            if (this.clientCanBeChoosen != value) {
                this.clientCanBeChoosen = value;
                if (networkmanagergame.isMasterClient()) {
                    this.networkmanagergame.canBeChoosenCard(cardID, value);
                }

                else {
                    if (GameHelper.usingAI) {
                        this.clientCanBeChoosen = value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The local emitter starts at once. The master tells the other side only on the first start
    /// after a stop, which the inStackParticlesInClient flag tracks.
    /// </summary>
    public void emitInStackParticles() {
        this.inStackParticles.particleEmitter.emit = true;
        if (networkmanagergame.isMasterClient() && !inStackParticlesInClient) {
            inStackParticlesInClient = true;
            networkmanagergame.emitInStackParticlesCard(cardID);
        }
    }

    public void stopInStackParticles() {
        this.inStackParticles.particleEmitter.emit = false;
        if (networkmanagergame.isMasterClient() && inStackParticlesInClient) {
            inStackParticlesInClient = false;
            networkmanagergame.stopInStackParticlesCard(cardID);
        }
    }

    public void startEmitHalo() {
        haloParticle.particleEmitter.emit = true;
    }

    /// <summary>
    /// Sets the halo tint on the material before emitting. The no-argument overload keeps whatever
    /// tint was set last.
    /// </summary>
    public void startEmitHalo(Color color) {
        haloParticle.material.SetColor("_TintColor", color);
        haloParticle.particleEmitter.emit = true;
    }

    public void stopEmitHalo() {
        haloParticle.particleEmitter.emit = false;
    }

    /// <summary>
    /// Shows the blue or red rune. The master forwards only the first start until stopEmitRune, so
    /// a colour change in between is not sent. stopEmitRune hides both runes.
    /// </summary>
    public void startEmitRune(bool blue) {
        if (blue) {
            blueRune.gameObject.SetActiveRecursively(true);
        } else {
            redRune.gameObject.SetActiveRecursively(true);
        }

        if (networkmanagergame.isMasterClient() && !inCardRuneInClient) {
            inCardRuneInClient = true;
            networkmanagergame.startEmitRuneCard(cardID, blue);
        }
    }

    public void stopEmitRune() {
        blueRune.gameObject.SetActiveRecursively(false);
        redRune.gameObject.SetActiveRecursively(false);
        if (networkmanagergame.isMasterClient() && inCardRuneInClient) {
            inCardRuneInClient = false;
            networkmanagergame.stopEmitRuneCard(cardID);
        }
    }

    /// <summary>
    /// Energy ring visibility is local only and is not forwarded.
    /// </summary>
    public void startEmitRing() {
        energyRing.gameObject.SetActiveRecursively(true);
    }

    public void stopEmitRing() {
        energyRing.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Shows the blast and hides it one second later through Invoke. Invoke finds stopEmitBlast by
    /// its name string, so renaming that method stops the hide. The master forwards the blast only
    /// while inCardBlastInClient is false.
    /// </summary>
    public void emitBlast() {
        blast.gameObject.SetActiveRecursively(true);
        Invoke("stopEmitBlast", 1f);
        if (networkmanagergame.isMasterClient() && !inCardBlastInClient) {
            inCardBlastInClient = true;
            networkmanagergame.emitBlastCard(cardID);
        }
    }

    private void stopEmitBlast() {
        this.blast.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// First-seat indices stay local. Each second-seat index is also forwarded by the master.
    /// </summary>
    public void addActivableAbility(int index, bool firstPlayer) {
        if (firstPlayer) {
            this.activableAbilitiesPlayer1.Add(index);
        } else {
            this.activableAbilitiesPlayer2.Add(index);
            if (networkmanagergame.isMasterClient()) {
                networkmanagergame.addActivableAbilityCard(cardID, index);
            }
        }
    }

    /// <summary>
    /// The master sends a clear only when the second-seat list has entries, so the count must be
    /// checked before Clear.
    /// </summary>
    public void clearActivableAbilities(bool firstPlayer) {
        if (firstPlayer) {
            activableAbilitiesPlayer1.Clear();

        } else {
            if (networkmanagergame.isMasterClient() && activableAbilitiesPlayer2.Count > 0) {
                networkmanagergame.clearActivableAbilitiesCard(cardID);
            }
            activableAbilitiesPlayer2.Clear();
        }
    }

    public void addApplicableAction(int index, bool firstPlayer) {
        if (firstPlayer) {
            this.applicableActionsPlayer1.Add(index);
        } else {
            this.applicableActionsPlayer2.Add(index);
            if (networkmanagergame.isMasterClient()) {
                networkmanagergame.addApplicableActionCard(cardID, index);
            }
        }
    }

    public void clearApplicableActions(bool firstPlayer) {
        if (firstPlayer) {
            applicableActionsPlayer1.Clear();
        } else {
            if (networkmanagergame.isMasterClient() && applicableActionsPlayer2.Count > 0) {
                if (this.networkmanagergame == null) {
                    networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
                }
                networkmanagergame.clearApplicableActionsCard(cardID);
            }
            applicableActionsPlayer2.Clear();
        }
    }

    /// <summary>
    /// Same split as addActivableAbility: only second-seat indices are forwarded, and only by the
    /// master.
    /// </summary>
    public void addTriggerableAbility(int index, bool firstPlayer) {
        if (firstPlayer) {
            this.triggerableAbilitiesPlayer1.Add(index);
        } else {
            this.triggerableAbilitiesPlayer2.Add(index);
            if (networkmanagergame.isMasterClient()) {
                networkmanagergame.addTriggerableAbilityCard(cardID, index);
            }
        }
    }

    public void clearTriggerableAbilities(bool firstPlayer) {
        if (firstPlayer) {
            this.triggerableAbilitiesPlayer1.Clear();
        } else {
            if (networkmanagergame.isMasterClient() && triggerableAbilitiesPlayer2.Count > 0) {
                networkmanagergame.clearTriggerableAbilitiesCard(cardID);
            }
            this.triggerableAbilitiesPlayer2.Clear();
        }
    }

    /// <summary>
    /// Also makes sure the network manager is found, so abilities added before Start still have it.
    /// </summary>
    public void addActivatedAbility(ActivatedAbility ability) {
        this.activatedAbilities.Add(ability);
        if (this.networkmanagergame == null) {
            networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
        }
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for an index outside activatedAbilities.
    /// </summary>
    public ActivatedAbility getActivatedAbility(int index) {
        return this.activatedAbilities[index];
    }

    /// <summary>
    /// Plays only while a turn is active. sendRPC lets callers play the sound locally without the
    /// master forwarding it.
    /// </summary>
    public void playWoosh(bool sendRPC) {
        if (TurnHelper.turn != TurnHelper.Turn.NONE) {
            if (GameHelper.fxOn) {
                this.audio.Play();
            }
            if (this.networkmanagergame == null) {
                networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
            }
            if (this.networkmanagergame.isMasterClient() && sendRPC) {
                this.networkmanagergame.playWooshCard(this.cardID);
            }
        }
    }

    /// <summary>
    /// Plays locally when effects are on, and the master always forwards it, whatever the effects
    /// setting.
    /// </summary>
    public void playElectricSound() {
        if (GameHelper.fxOn) {
            this.audio.PlayOneShot(electricSound);
        }
        if (networkmanagergame.isMasterClient()) {
            networkmanagergame.playElectricSoundCard(this.cardID);
        }
    }

    /// <summary>
    /// Attachments lie in the horizontal zone. Card has no vertical zone and returns null.
    /// </summary>
    public virtual Zone getHorizontalZone() {
        return this.attachments;
    }

    public virtual Zone getVerticalZone() {
        return null;
    }

    /// <summary>
    /// Resets the card while it is still listed in play, tells the other side it is out of play,
    /// then moves it from cardsInPlay to the owner's hand.
    /// </summary>
    public virtual void returnToItsOwnerHand() {
        this.resetToInitialState();
        this.isInPlay = false;
        if (networkmanagergame.isMasterClient()) {
            networkmanagergame.isInPlayCard(cardID, this.isInPlay);
        }
        this.player.cardsInPlay.Remove(this);
        this.player.hand.Add(this);
    }

    /// <summary>
    /// Each overload fills only its own value field. The other one keeps its default (0 or false).
    /// </summary>
    public void addStatModifier(int value, StatModifierType type, bool firstPlayer) {
        StatModifier sm = new StatModifier();
        sm.firstPlayer = firstPlayer;
        sm.intModifier = value;
        sm.type = type;
        this.statModifiers.Add(sm);
    }

    public void addStatModifier(bool value, StatModifierType type, bool firstPlayer) {
        StatModifier sm = new StatModifier();
        sm.firstPlayer = firstPlayer;
        sm.logicModifier = value;
        sm.type = type;
        this.statModifiers.Add(sm);
    }

    /// <summary>
    /// StatModifier is a struct, so the returned list holds copies. Changing them does not touch
    /// the stored modifiers.
    /// </summary>
    public List<StatModifier> getModifiers(StatModifierType type) {
        List<StatModifier> result = new List<StatModifier>();
        foreach (StatModifier modifier in this.statModifiers) {
            if (modifier.type == type) {
                result.Add(modifier);
            }
        }
        return result;
    }

    public List<StatModifier> getModifiers(List<StatModifierType> types) {
        List<StatModifier> result = new List<StatModifier>();
        foreach (StatModifier modifier in this.statModifiers) {
            if (types.Contains(modifier.type)) {
                result.Add(modifier);
            }
        }
        return result;
    }

    /// <summary>
    /// Relies on the enum order: every type declared before UNIT_UEOT_FORCE counts as constant.
    /// After a removal the index stays put, because the following entries shift down into it.
    /// </summary>
    public void removeConstantModifiers(bool firstPlayer) {
        int i = 0;

        while (i < this.statModifiers.Count) {
            StatModifier current = this.statModifiers[i];
            if (current.type < StatModifierType.UNIT_UEOT_FORCE && current.firstPlayer == firstPlayer) {
                this.statModifiers.Remove(current);
            } else {
                i++;
            }
        }
    }

    /// <summary>
    /// Everything from UNIT_UEOT_FORCE onward is removed here, including the LOCATION_CC_* types
    /// declared after the UEOT block.
    /// </summary>
    public void removeUEOTModifiers(bool firstPlayer) {
        int i = 0;

        while (i < this.statModifiers.Count) {
            StatModifier current = this.statModifiers[i];
            if (current.type >= StatModifierType.UNIT_UEOT_FORCE && current.firstPlayer == firstPlayer) {
                this.statModifiers.Remove(current);
            } else {
                i++;
            }
        }
    }

    /// <summary>
    /// Returns the attached cards whose type is GEAR, in zone order.
    /// </summary>
    public List<Gear> getGears() {
        List<Gear> result = new List<Gear>();

        foreach (Card c in this.attachments) {
            if (c.type == Card.Type.GEAR) {
                result.Add((Gear) c);
            }
        }
        return result;
    }

    public enum Faction : byte {
        DRACONIAN, TECHNOCRAT, NEUTRAL, NONE
    }

    public enum Info : byte {
        GROUND_UNIT, AIR_UNIT, DISRUPT, GEAR, WEAPON, EXTRACT, AIRCOMBAT, CAPACITY, TRANSPORT,
        SHIELDED, AREA, FLANK, POOL, RECOVER, SACRIFICE, SEARCH, UNIQUE, PRESENT, FATE,
        DAMAGE, UNDAMAGE, DISCARD, PRODUCE, ABOARD, DOMINATE, PENDING, INDESTRUCTIBLE,
        ABILITY, ABILITY_CHANGE, ACTION, AETHERCRAFTERS, AIR, AIRSHIPS, AIR_UNITS,
        AMALGAMATED_DIVISIONS, AMBUSH, AMMO, ARROW_LAND, ASSAULT, ATTACH, ATTACKS, BACKLASH,
        BLACK_SKUADRON, CAN_TRANSPORT, CLAW_LAND, COMBAT, COMBAT_DISRUPT, COMMANDER, COMPASS, CONFRONT,
        CONSUME, CORE, CURSED, DEBUFF, DEPLOY, DESCRIPTOR, DEVO, DRACONIAN, ECLIPSE, EDICT,
        ENFORCE_CONDITION, ENTER_PLAY, ESSENCE_LOSS, EVENT, EVIL, EXPANSION, FANFAN, FEATHER_LAND, FIRE,
        FIRE_LAND, FORCE, FORCHARTI, GAIN_RESOURCE, GROUND, HAND_MANIPULATION, HEAL, ICE_AGE,
        ICE_AGE_ISC, INTERRUPT, KICK_THE_HORNETS_NEST, MAGIC, MENACE, MESE_WORLD, MINDLESS,
        MONTANAS_ATTACKS, MOVE, NAME, NATIVES, NONE, OIL_LAND, ORIGINS, PERFORMED, POOL_TOKEN,
        PRODUCTION, PROMOTIONAL, RAEKAR, RANGED, RECON, RESOURCE, SCHEME, SEER, SHACKLED_UP, SHEILDED,
        SHIELD, SLAVER, SORCERER, SPOTTER, STARTER_DECK, STARTING, STONE_LAND, STRATEGY, TOOL_LAND,
        TOURNAMENT_LEGAL, TRANSFER, TRUE_REINFORCEMENT, TURMOIL, UNIT_BOOST, UNIVERSAL_ENERGY,
        UNSTABLETERRAIN, UPRISING, VICTORY_CONQUEST, WATER_LAND, WEAPONIZE, WEAPONS, begin, damage,
        facsimile, flavor, format, illustrator, sacrifice, text
    }

    /// <summary>
    /// The lowercase members share values with their uppercase names, so parsing either spelling
    /// gives the same label.
    /// </summary>
    public enum Label : byte {
        ALL, MINDLESS, SCOUT, COMMANDER, FIRE, SORCERER, INVENTOR, PILOT, ANCIENTONE,
        YOUNGONE, GIGAGON, PISTOL, RANGED, GLIDER, FACTORY, SPELL, MELEE, BOW, SWORD,
        SHADOW, ENCHANTMENT, ZEPPELIN, AUTOMATON, ELECTRIC, WARRIOR, GUNNER, MERCENARY,
        EAGLE, NATIVE, WEATHER, FARMER, PIRATE, NONE, GODLESS, FORCHARTI, CLAW, TOOL, MAGE, SEER,
        ASSASSIN, VILLAIN, scout = SCOUT, automaton = AUTOMATON, glider = GLIDER, zeppelin = ZEPPELIN, electric = ELECTRIC
    }

    public enum Rarity : byte {
        COMMON, UNCOMMON, RARE
    }

    /// <summary>
    /// The declaration order is part of the logic, because the modifier removal methods split on
    /// UNIT_UEOT_FORCE. New types must be placed on the correct side of it.
    /// </summary>
    public enum StatModifierType : int {
        UNIT_FORCE, UNIT_SKILL, UNIT_ARMOR, UNIT_EXTRACT, UNIT_TRANSPORT, UNIT_IMMUNETOFATE, UNIT_FORCE_LIMIT,
        UNIT_SKILL_LIMIT, UNIT_ARMOR_LIMIT, UNIT_EXTRACT_LIMIT, UNIT_TRANSPORT_LIMIT, AIRUNIT_CAPACITY, AIRUNIT_CAPACITY_LIMIT,
        GROUNDUNIT_AIRCOMBAT, GROUNDUNIT_AIRCOMBAT_LIMIT, LOCATION_EXTRACTMODIFIERPL1, LOCATION_EXTRACTMODIFIERPL2, LOCATION_FATEPL1, LOCATION_FATEPL2,
        LOCATION_NOFATEPL1, LOCATION_NOFATEPL2, LOCATION_FORCEPL1, LOCATION_FORCEPL2, LOCATION_DAMAGEPL1, LOCATION_DAMAGEPL2,
        LOCATION_EXTRACTMODIFIERPL1_LIMIT, LOCATION_EXTRACTMODIFIERPL2_LIMIT, LOCATION_FATEPL1_LIMIT, LOCATION_FATEPL2_LIMIT, LOCATION_FORCEPL1_LIMIT, LOCATION_FORCEPL2_LIMIT,
        LOCATION_DAMAGEPL1_LIMIT, LOCATION_DAMAGEPL2_LIMIT, UNIT_UEOT_FORCE, UNIT_UEOT_SKILL, UNIT_UEOT_ARMOR, UNIT_UEOT_EXTRACT, UNIT_UEOT_TRANSPORT,
        UNIT_UEOT_IMMUNETOFATE, UNIT_UEOT_FORCE_LIMIT, UNIT_UEOT_SKILL_LIMIT, UNIT_UEOT_ARMOR_LIMIT, UNIT_UEOT_EXTRACT_LIMIT,
        UNIT_UEOT_TRANSPORT_LIMIT, AIRUNIT_UEOT_CAPACITY, AIRUNIT_UEOT_CAPACITY_LIMIT, GROUNDUNIT_UEOT_AIRCOMBAT, GROUNDUNIT_UEOT_AIRCOMBAT_LIMIT,
        LOCATION_UEOT_EXTRACTMODIFIERPL1, LOCATION_UEOT_EXTRACTMODIFIERPL2, LOCATION_UEOT_FATEPL1, LOCATION_UEOT_FATEPL2, LOCATION_UEOT_NOFATEPL1,
        LOCATION_UEOT_NOFATEPL2, LOCATION_UEOT_FORCEPL1, LOCATION_UEOT_FORCEPL2, LOCATION_UEOT_DAMAGEPL1, LOCATION_UEOT_DAMAGEPL2, LOCATION_UEOT_EXTRACTMODIFIERPL1_LIMIT,
        LOCATION_UEOT_EXTRACTMODIFIERPL2_LIMIT, LOCATION_UEOT_FATEPL1_LIMIT, LOCATION_UEOT_FATEPL2_LIMIT, LOCATION_UEOT_FORCEPL1_LIMIT, LOCATION_UEOT_FORCEPL2_LIMIT,
        LOCATION_UEOT_DAMAGEPL1_LIMIT, LOCATION_UEOT_DAMAGEPL2_LIMIT, LOCATION_CC_FATEPL1, LOCATION_CC_FATEPL2, LOCATION_CC_NOFATEPL1, LOCATION_CC_NOFATEPL2, LOCATION_CC_FORCEPL1,
        LOCATION_CC_FORCEPL2, LOCATION_CC_DAMAGEPL1, LOCATION_CC_DAMAGEPL2, LOCATION_CC_FATEPL1_LIMIT, LOCATION_CC_FATEPL2_LIMIT, LOCATION_CC_FORCEPL1_LIMIT,
        LOCATION_CC_FORCEPL2_LIMIT, LOCATION_CC_DAMAGEPL1_LIMIT, LOCATION_CC_DAMAGEPL2_LIMIT
    }

    public struct StatModifier {
        public int intModifier;
        public StatModifierType type;
        public bool logicModifier;
        public bool firstPlayer;
    }

    /// <summary>
    /// GROUND starts at 1, so the default value 0 matches no member. NONE, CONSUME and DISCARD
    /// continue at 4, 5 and 6.
    /// </summary>
    public enum SubType : byte {
        GROUND = 1, AIR = 2, ALL = 3, NONE, CONSUME, DISCARD
    }

    /// <summary>
    /// EMPTY, DEFENSIVE_SHIELD and MATERIAL share LOCATION's value 0, so any check for LOCATION
    /// also matches them. The values 2 and 5 are unnamed.
    /// </summary>
    public enum Type : byte {
        LOCATION, UNIT, WEAPON = 3, GEAR, DISRUPT = 6, AUXPLAYINGLOCATION, ALL, NONE, PLAYER,
        EMPTY = LOCATION, DEFENSIVE_SHIELD = LOCATION, MATERIAL = LOCATION
    }
}
