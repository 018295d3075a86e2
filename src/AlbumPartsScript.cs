/*
 * Places one two-slot album part under the given parent and fills or hides the slot picked by
 * index parity: even indices use Image1, odd ones Image2.
 */
using UnityEngine;

public class AlbumPartsScript : MonoBehaviour
{
	public void init(Transform  parent, Sprite sprite, int  index){
		Transform trans=this.transform;
		trans.SetParent(parent);
		trans.localPosition=Vector3.zero;
		trans.localScale=new Vector3(1,1,1);
		if(null==sprite){
			if(index%2==0){
				trans.FindChild("Image1").gameObject.SetActive(false);
			}
			else{
				trans.FindChild("Image2").gameObject.SetActive(false);
			}
			return;
		}
		if(index%2==0){
			Utility.setChildComponentSpriteRange(this.gameObject,"Image1",sprite,true,228,173);
		}
		else{
			Utility.setChildComponentSpriteRange(this.gameObject,"Image2",sprite,true,228,173);
		}
	}
}
