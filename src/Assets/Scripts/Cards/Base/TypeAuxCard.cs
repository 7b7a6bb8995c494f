/*
 * Holds the prefab-side data of a card and turns it into a live Card. addScript adds the Card
 * subclass that matches type and subType, wires in child components, sounds and prefabs, registers
 * the card in GameHelper.allCards and, on the master client, sends its data through the network
 * manager. setTexture picks the illustration and a faction layout. initCardText writes the Card's
 * values into the text meshes, so it needs the Card component that addScript supplies;
 * CardBehaviour calls it while the cost label is blank.
 */
using UnityEngine;

public class TypeAuxCard : MonoBehaviour {

	public NetworkManagerGame networkmanagergame;

	/// <summary>
	/// Copy of the index that addScript gives the card in GameHelper.allCards.
	/// </summary>
	private int cardID;

	public Card.Type type;
	public Card.SubType subType;
	public Card.Faction faction;

	public GameObject StatsPanel;

	public Zone zonePrefab;
	public DynamicIcon dinamycIconPrefab;

	public AudioClip damageSound;
	public AudioClip electricSound;

	public CCText nameText;
	public TextMesh costText;
	public CCText fateText;
	public CCText illusText;
	public CCText typeText;
	public CCText abilityText;
	public CCText flavorText;
	public CCText powerText;
	public CCText tacticsText;
	public CCText defenseText;
	public CCText collectorText;
	public CCTextMarkedColorer draconianColorer;
	public CCTextMarkedColorer technocratColorer;

	public AuxCardInfo auxCardInfo;

	public struct AuxCardInfo {

		public string cardName;
		public string text;
		public int printedCost;
		public int fateNumber;

		public int printedForce;
		public int printedSkill;
		public int printedArmor;

		public string flavor;
		public Card.Rarity rarity;
		public string illustrator;
		public int collectionNumber;
		public string typeText;
		public string labelsText;
	}

	/// <summary>
	/// texture is the resource name shared by the illustration
	/// (CardImages/Illustration/&lt;texture&gt;) and its text overlay
	/// (CardImages/Text/&lt;texture&gt;_text).
	/// </summary>
	public void setTexture(string texture){

		Transform front= this.transform.FindChild ("Front");
		front.gameObject.renderer.material.mainTexture = (Texture)Resources.Load("CardImages/Illustration/"+texture);

		string textureName=string.Empty;

		// The layout depends on the faction and on whether the card is a unit; for example a
		// technocrat weapon gets technocratLayout and a neutral unit gets neutralUnitLayout, while
		// every EMPTY card gets EmptyLayout.
		if(type!=Card.Type.EMPTY){
			if(faction==Card.Faction.DRACONIAN){
				if(type==Card.Type.UNIT){
					textureName="CardImages/draconianUnitLayout";
				}else{
					textureName="CardImages/draconianLayout";
				}
			}else if(faction==Card.Faction.TECHNOCRAT){
				if(type==Card.Type.UNIT){
					textureName="CardImages/technocratUnitLayout";
				}else{
					textureName="CardImages/technocratLayout";
				}

			}else if(faction==Card.Faction.NEUTRAL){
				if(type==Card.Type.UNIT){
					textureName="CardImages/neutralUnitLayout";
				}else{
					textureName="CardImages/neutralLayout";
				}
			}
		}else{
			textureName="CardImages/EmptyLayout";
		}

		// The layout and text overlays go into the material's _BlendTex and _TextBlendTex slots
		// only when a network manager is set and this client is not a non-master client in a room;
		// the illustration above is set in every case.
		if (networkmanagergame != null &&  !networkmanagergame.isNonMasterClientInRoom()) {
			front.gameObject.renderer.material.SetTexture ("_BlendTex", ((Texture)(Resources.Load (textureName))));
			front.gameObject.renderer.material.SetTexture ("_TextBlendTex", ((Texture)(Resources.Load ("CardImages/Text/" + texture+ "_text"))));		
		}
	}

	/**
	 * Agrega el script al objeto juego que contiene al objeto
	 */
	public Card addScript(string script, SmartPlayer player){

		Card card = null;

		// type picks the component, and for EMPTY and UNIT cards the subType chooses between the
		// ground and air variants.
		if (type == Card.Type.GEAR) {
			card = this.gameObject.AddComponent<Gear>();
		} else if (type == Card.Type.WEAPON) {
			card = this.gameObject.AddComponent<Weapon>();
		} else if (type == Card.Type.EMPTY) {
			if (subType == Card.SubType.GROUND) {
				card = this.gameObject.AddComponent<Ground>();
			}
			if (subType == Card.SubType.AIR) {
				card = this.gameObject.AddComponent<Air>();
			}
		} else if (type == Card.Type.UNIT && subType == Card.SubType.GROUND) {
			card = this.gameObject.AddComponent<GroundUnit>();
		} else if (type == Card.Type.DISRUPT) {
			card = this.gameObject.AddComponent<Interrupt>();
		} else if (type == Card.Type.UNIT && subType == Card.SubType.AIR) {
			card = this.gameObject.AddComponent<AirUnit>();
		}

		//inicializamos front y back
		card.front=gameObject.GetComponentInChildren<Front>();
		card.back=gameObject.GetComponentInChildren<Back>();

		//lo mandamos al GUI manager
		GUIManager guiManager = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		// The front is registered with the object found by the name GUIManager, so that object
		// must exist in the scene.
		guiManager.cardFronts.Add(card.front);

		card.cardMark = gameObject.GetComponentInChildren<CardMark>();

		card.electricTexture = gameObject.GetComponentInChildren<ElectricTexture> ();

		//damos nombre
		card.name = script;

		card.player = player;
		card.firstPlayer=player.firstPlayer;

		card.zonePrefab = zonePrefab;
		card.dynamicIconPrefab = dinamycIconPrefab;

		// The card's ID is its index in the shared allCards list: with five cards already
		// registered, the new one lands at index 5 and gets cardID 5.
		GameHelper.allCards.Add(card);
		card.cardID = GameHelper.allCards.Count-1;

		cardID = card.cardID;

		card.damageSound = damageSound;
		card.electricSound = electricSound;

		int printedForce=0;
		int printedSkill=0;
		int printedArmor=0;

		int factionIndex = 0;

		// Non-unit cards send zeros for force, skill and armor.
		if (card.type == Card.Type.UNIT) {
			Unit unitCard = (Unit)card;
			printedForce = unitCard.printedForce;
			printedSkill = unitCard.printedSkill;
			printedArmor = unitCard.printedArmor;
		}



		factionIndex = (int)card.faction;

		// If no network manager was assigned, the one on /Table is fetched and kept for later
		// calls.
		if (networkmanagergame == null) {
			networkmanagergame = GameObject.Find ("/Table").GetComponent<NetworkManagerGame>();
		}
		// Only the master client calls addScriptCard, passing the ID, the script name and every
		// printed value read from the new card.
		if (networkmanagergame.isMasterClient()) {
			networkmanagergame.addScriptCard (
				card.cardID, script, (int)this.type, (int)this.subType,factionIndex,
				card.firstPlayer,card.cardName,card.text,card.printedCost,card.fateNumber,printedForce,printedSkill,printedArmor,card.typeText,
				card.labelsText, (int)card.rarity, card.collectionNumber, card.illustrator

				);
		}

		return card;
	
	}


	public void initCardText(){

		// The values come from the Card component on this object, so addScript must have run
		// first.
		Card thisCard = this.gameObject.GetComponent<Card> ();

		if (thisCard.type != Card.Type.EMPTY) {

			if (thisCard.cardName != null) {
				// Long names are shrunk horizontally, and later checks override earlier ones.
				// Names of 17–18 characters get an x scale of 0.09, 19–22 get 0.08, and 23 or more
				// get 0.07; a 20-character name is set to 0.09 and then to 0.08. Names of 16
				// characters or fewer leave the scale unchanged.
				if (thisCard.cardName.Length > 16) {
					nameText.transform.localScale = new Vector3 (0.09f, nameText.transform.localScale.y, nameText.transform.localScale.z);

				}
				if (thisCard.cardName.Length >= 19) {
					nameText.transform.localScale = new Vector3 (0.08f, nameText.transform.localScale.y, nameText.transform.localScale.z);

				}
				if (thisCard.cardName.Length > 22) {
					nameText.transform.localScale = new Vector3 (0.07f, nameText.transform.localScale.y, nameText.transform.localScale.z);

				}
			}

			nameText.Text = thisCard.cardName;
			costText.text = thisCard.printedCost.ToString ();
			fateText.Text = thisCard.fateNumber.ToString ();


			illusText.Text = "Illus. " + thisCard.illustrator;

			abilityText.Text = thisCard.text;
			if (thisCard.compresedAbilityLineHeight) {
				abilityText.LineHeight = 0.73f;

			}

			// The flavor text is wrapped in quotes; a null or empty flavor clears the field.
			if (thisCard.flavor != null && thisCard.flavor!=string.Empty) {
				flavorText.Text = "\"" + thisCard.flavor + "\"";
			} else {
				flavorText.Text = string.Empty;
			}

			if (thisCard.typeText != null ) {
				// The type text is upper-cased between the arrow marks and the labels are appended
				// as given, so type "gear" with labels "X" reads ◀GEAR▶ - X.
				typeText.Text = "◀" + thisCard.typeText.ToUpper () + "▶";

			}
			if (thisCard.labelsText != null && thisCard.labelsText != string.Empty) {
				typeText.Text += " - " + thisCard.labelsText;

			}



			// Units show their printed stats rather than their current force, skill and armor, and
			// the flavor text moves to a fixed position; other cards blank the three stat fields.
			if (thisCard.type == Card.Type.UNIT) {
				Unit unit = (Unit)thisCard;

				powerText.Text = "◀" + unit.printedForce + "▶";
				tacticsText.Text = "◀" + unit.printedSkill + "▶";
				defenseText.Text = "◀" + unit.printedArmor + "▶";

				flavorText.transform.localPosition= new Vector3(flavorText.transform.localPosition.x,-0.1944818f,-0.3182441f);
			} else {
				powerText.Text = string.Empty;
				tacticsText.Text = string.Empty;
				defenseText.Text = string.Empty;

			}

			//The colorer is changed according to de faction
			if (thisCard.faction == Card.Faction.DRACONIAN) {
				typeText.Modifier = draconianColorer;
				powerText.Modifier = draconianColorer;
				tacticsText.Modifier = draconianColorer;
				defenseText.Modifier = draconianColorer;
			} else if (thisCard.faction == Card.Faction.TECHNOCRAT) {
				typeText.Modifier = technocratColorer;
				powerText.Modifier = technocratColorer;
				tacticsText.Modifier = technocratColorer;
				defenseText.Modifier = technocratColorer;

				//part of the unit template is changed
				powerText.transform.localPosition= new Vector3(-0.1523369f,1.138474f,-1.273652f);
				tacticsText.transform.localPosition= new Vector3(0.01175056f,1.138474f,-1.273652f);
				defenseText.transform.localPosition= new Vector3(0.1643242f,1.138474f,-1.273652f);

			} else if (thisCard.faction == Card.Faction.NEUTRAL) {
				typeText.Modifier = null;
				powerText.Modifier = null;
				tacticsText.Modifier = null;
				defenseText.Modifier = null;

				// Neutral cards drop the colorer and use their own stat positions, while draconian
				// cards keep whatever positions the stat texts already had.
				powerText.transform.localPosition= new Vector3(-0.1542065f,1.136606f,-1.27632f);
				tacticsText.transform.localPosition= new Vector3(0.02112736f,1.136606f,-1.27632f);
				defenseText.transform.localPosition= new Vector3(0.1885894f,1.136606f,-1.27632f);


			}

			// The collector line is "1 ", then a rarity letter, then the collection number; an
			// uncommon card numbered 42 reads "1 U 42" in a yellow tint. Rare cards turn
			// orange-red, and common cards keep the current color.
			collectorText.Text = "1 ";
			if (thisCard.rarity == Card.Rarity.UNCOMMON) {
				collectorText.Color = new Color (0.9f, 0.87f, 0.34f, 1f);
				collectorText.Text += "U ";
			}
			if (thisCard.rarity == Card.Rarity.RARE) {
				collectorText.Color = new Color (1f, 0.31f, 0f, 1f);
				collectorText.Text += "R ";
			}
			if (thisCard.rarity == Card.Rarity.COMMON) {
				collectorText.Text += "C ";
			}
			collectorText.Text += thisCard.collectionNumber;

		} else {
			// EMPTY cards clear every field, including costText, so CardBehaviour's blank-cost
			// check stays true for them.
			nameText.Text = string.Empty;
			costText.text = string.Empty;
			fateText.Text = string.Empty;
			illusText.Text = string.Empty;
			powerText.Text = string.Empty;
			tacticsText.Text = string.Empty;
			defenseText.Text = string.Empty;
			collectorText.Text = string.Empty;
			abilityText.Text = string.Empty;
			flavorText.Text = string.Empty;
			typeText.Text = string.Empty;

		}
	}

}
