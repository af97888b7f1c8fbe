using UnityEngine;

/// <summary>
/// An item the game sells, known by its shop item id (one of the ShopItemID values).
/// </summary>
public class ShopItem : MonoBehaviour
{
    [SerializeField]
    private string shopItemID;

    public string ShopItemID
    {
        get { return shopItemID; }
    }
}
