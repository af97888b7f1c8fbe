/*
 * Asset-backed singleton, creatable from the asset menu, listing shop contents. Booster duration
 * getters search it by key on every read.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[CreateAssetMenu(fileName = "ShopContentList")]
public class ShopContentList : ScriptableSingleton<ShopContentList>
{
    [SerializeField]
    private List<ShopContent> shopContents = new List<ShopContent>();

    public List<ShopContent> ShopContents
    {
        get
        {
            return shopContents;
        }
    }
}
