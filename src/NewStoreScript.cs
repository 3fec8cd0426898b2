using UnityEngine;

// The store: a label for each item, from item 1 on.
public class NewStoreScript : MonoBehaviour
{
	public TextMesh[] itemLabels;

	public void refreshItems()
	{
		for (int i = 0; i < itemLabels.Length; i++)
		{
			int item = i + 1;
			itemLabels[i].text = PreferenceManager.getItemEquipped() == item ? "EQUIPPED" : PreferenceManager.isItemBought(item) ? "BOUGHT" : "LOCKED";
		}
	}
}
