/*
 * Shows portraits of the first party's members once their asset bundles load, and closes on a tap.
 * Start sets a four-second lock time and starts loading. LoadPortraits collects one portrait key
 * per member that has character data and hands the keys to an AssetBundleGetter instantiated as a
 * child. Its callback, OnPortraitsLoaded, puts each sprite into the Portraits slot matching the
 * member's position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using def;

public class PhotoCanvas : MonoBehaviour
{
    DateTime _acitivateTime;

    void Start()
    {
        _acitivateTime = DateTime.Now.AddSeconds(4);
        LoadPortraits();
    }

    public void OnClickPanel()
    {
        // Taps within four seconds of Start are ignored.
        if (_acitivateTime < DateTime.Now)
        {
            gameObject.SetActive(false);

            // Drops the sprite references so the portraits no longer point at the loaded assets
            // when UnloadUnusedAssets runs.
            foreach (var image in Portraits)
            {
                image.sprite = null;
            }

            Destroy(gameObject);

            System.GC.Collect();

            Resources.UnloadUnusedAssets();
        }
    }

    [Header("Prefabs")]
    public AssetBundleGetter assetBundleGetter;

    [Header("Characters")]
    public Image[] Portraits;

    static System.Collections.Generic.KeyValuePair<AssetBundleType, string> CreatePortraitId(string asset_bundle_id)
    {
        return new System.Collections.Generic.KeyValuePair<AssetBundleType, string>(AssetBundleType.chara_port, asset_bundle_id);
    }

    void LoadPortraits()
    {
        var party_mst_id = PartyDatabase.GetFirstPartyID();
        var mems = PartyDatabase.GetPartyMembers(party_mst_id);

        var portrait_ids = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<AssetBundleType, string>>();

        foreach (var v in mems)
        {
            var chr = CharacterDatabase.GetCharacterJoinMst(v.character_stack_id);
            if (chr != null)
            {
                portrait_ids.Add(CreatePortraitId(chr.asset_bundle_id.ToString()));
            }
        }

        var getter = Instantiate(assetBundleGetter, transform);
        getter.Setup(portrait_ids, OnPortraitsLoaded);
    }

    void OnPortraitsLoaded(System.Collections.Generic.Dictionary<System.Collections.Generic.KeyValuePair<AssetBundleType, string>, UnityEngine.Object> dic)
    {
        if (dic == null)
        {
            return;
        }
        // The party is queried again and matched by key, so a member whose bundle is missing from
        // the result gets its slot hidden instead of raising an error.
        var party_mst_id = PartyDatabase.GetFirstPartyID();
        var mems = PartyDatabase.GetPartyMembers(party_mst_id);

        foreach (var v in mems)
        {
            var chr = CharacterDatabase.GetCharacterJoinMst(v.character_stack_id);
            if (chr == null)
            {
                // Portraits is indexed by the member's position, so it needs a slot for every
                // position value; slots with no member keep their prefab state.
                Portraits[v.position].gameObject.SetActive(false);
            }
            else
            {
                var key = CreatePortraitId(chr.asset_bundle_id.ToString());
                if (!dic.ContainsKey(key))
                {
                    Portraits[v.position].gameObject.SetActive(false);
                }
                else
                {
                    Portraits[v.position].gameObject.SetActive(true);
                    Portraits[v.position].sprite = dic[key] as Sprite;
                }
            }
        }
    }
}
