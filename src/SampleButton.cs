using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item button of a ShopScrollList, taken from its pool.
/// </summary>
public class SampleButton : MonoBehaviour
{
    public Button buttonComponent;
    public Text nameLabel;
    public Text priceText;
    public Image iconImage;

    /// <summary>
    /// Shows the item and points the button at the list's info panel. Pooled buttons are reused, so
    /// the old listener is removed first.
    /// </summary>
    public void Setup(Item item, ShopScrollList list)
    {
        nameLabel.text = item.itemName;
        priceText.text = item.price.ToString();
        iconImage.sprite = item.icon;
        buttonComponent.onClick.RemoveAllListeners();
        buttonComponent.onClick.AddListener(() => list.SetupInfoPanel(item));
    }
}
