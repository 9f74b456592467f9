/*
 * Builds a list of app entries. Each item is an instance of an Image prefab whose ItemView gets an
 * app name, an icon sprite and a click action, and it is then parented under the
 * ContentSizeFitter's transform; clearList destroys those children.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemView : MonoBehaviour
{
	public Image icon;
	public Text appName;
	public Button btn;
}

public class MoreAppsScrollController : MonoBehaviour {
	
	[SerializeField] private Image _itemPrefab;
	[SerializeField] private ContentSizeFitter _fitter;

	private void Awake()
	{

	}

	public void addItem(MoreAppsHandler.ItemContainer itemData)
	{
		Image item = Instantiate(_itemPrefab);
		ItemView itemView = item.GetComponent<ItemView>();

		itemView.btn.onClick.AddListener(itemData.btnAction);
		itemView.appName.text = itemData.appName;
		itemView.icon.sprite = itemData.sprite;

		item.transform.SetParent(_fitter.transform);
		// Resetting the scale after reparenting keeps each item at the prefab's size whatever the
		// parent's scale.
		item.transform.localScale = Vector3.one;
	}

	public void clearList()
	{
		foreach (Transform item in _fitter.transform)
		{
			if (item != _fitter.transform)
			{
				Destroy(item.gameObject);
			}
		}
	}

}
