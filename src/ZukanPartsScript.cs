/*
 * Fills one slot of a two-slot grid part for the collection screen. init parents this object under
 * the given transform at zero position and unit scale, then sets up slot 1 for an even index or
 * slot 2 for an odd index. A null sprite hides that slot's image, text and button. Otherwise the
 * actor ID is read from the sprite name's digits, the image is tinted by ownership, and the button
 * opens the scene's detail dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text.RegularExpressions;



public class ZukanPartsScript : MonoBehaviour
{
    //-----
    public void init(Transform parent, Sprite sprite, int index)
    {
        Transform tr = transform;
        tr.SetParent(parent);
        tr.localPosition = Vector3.zero;
        tr.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        if (null == sprite)
        {
            // 空き枠は隠す
            if (0 == (index % 2))
            {
                // Only the children of the chosen slot are hidden; the other slot keeps whatever
                // state it already has.
                tr.FindChild("Image1").gameObject.SetActive(false);
                tr.FindChild("Text1").gameObject.SetActive(false);
                tr.FindChild("Button1").gameObject.SetActive(false);
            }
            else
            {
                tr.FindChild("Image2").gameObject.SetActive(false);
                tr.FindChild("Text2").gameObject.SetActive(false);
                tr.FindChild("Button2").gameObject.SetActive(false);
            }
            return;
        }

        // スプライト名からIDを取り出す
        int id = 0;
        // Strips every non-digit from the sprite name, so "icon_07" becomes "07", which is 7. With
        // no digits TryParse fails and id is 0, so the sprite name must hold only the ID's digits.
        Regex regex = new Regex("[^0-9]");
        string idText = regex.Replace(sprite.name, string.Empty);
        int.TryParse(idText, out id);

        _ACTOR_DATA data = _Global.Instance._dataACTOR.get(id);
        string actorName = data.name;

        if (0 == (index % 2))
        {
            Utility.setChildComponentSpriteRange(tr.gameObject, "Image1", sprite, true, 190, 140);
            // The delegate captures id and finds the scene through the object named "root" on each
            // click, so that object must carry ZUKANsceneScript.
            Utility.setChildComponentButtonListener(tr.gameObject, "Button1", delegate ()
            {
                MySoundPlayer.Instance.playSE("se01");
                GameObject root = GameObject.Find("root");
                ZUKANsceneScript scene = root.GetComponent<ZUKANsceneScript>();
                scene.openDialog(id);
            });

            // Owned actors show a white image and their name; others show a black image and "???".
            if (_Global.Instance.getACTORhave(id.ToString()))
            {
                Utility.getChildComponent<Image>(tr.gameObject, "Image1").color = Color.white;
                Utility.setChildComponentText(tr.gameObject, "Text1", actorName);
            }
            else
            {
                Utility.getChildComponent<Image>(tr.gameObject, "Image1").color = Color.black;
                Utility.setChildComponentText(tr.gameObject, "Text1", "???");
            }
        }
        else
        {
            Utility.setChildComponentSpriteRange(tr.gameObject, "Image2", sprite, true, 190, 140);
            Utility.setChildComponentButtonListener(tr.gameObject, "Button2", delegate ()
            {
                MySoundPlayer.Instance.playSE("se01");
                GameObject root = GameObject.Find("root");
                ZUKANsceneScript scene = root.GetComponent<ZUKANsceneScript>();
                scene.openDialog(id);
            });

            if (_Global.Instance.getACTORhave(id.ToString()))
            {
                Utility.getChildComponent<Image>(tr.gameObject, "Image2").color = Color.white;
                Utility.setChildComponentText(tr.gameObject, "Text2", actorName);
            }
            else
            {
                Utility.getChildComponent<Image>(tr.gameObject, "Image2").color = Color.black;
                Utility.setChildComponentText(tr.gameObject, "Text2", "???");
            }
        }
    }
}
