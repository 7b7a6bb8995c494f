using UnityEngine;

// The stats panel of a unit in play (Unit creates one and shows it while the unit is in play): it follows its
// card and shows the unit's current force, skill and armor, and whether it is damaged, in the TextMesh of its object.
public class UnitStats : MonoBehaviour {

	public Unit parentCard;
	public Vector3 offset = new Vector3(0, 0.01f, -0.45f);

	private TextMesh text;

	void Start() {
		text = GetComponent<TextMesh>();
	}

	void LateUpdate() {
		transform.position = parentCard.transform.position + parentCard.transform.rotation * offset;
		transform.rotation = parentCard.transform.rotation;
		text.text = "Force " + parentCard.force + "  Skill " + parentCard.skill + "  Armor " + parentCard.armor
			+ (parentCard.damaged ? "  Damaged" : "");
	}
}
