/*
 * Runs a flower pickup that flies out from a spawn point, waits hidden for a delay, slows down,
 * and is then pulled toward the "FlowerIcon" under "UI_FLOWER". On arrival it adds its value to
 * the _Global seal counters and deactivates. Update does nothing until init has set _childVisual,
 * and _step moves from 0 (slowing) to 1 (homing) to 2 (collect).
 */
using UnityEngine;

public class FlowerScript : MonoBehaviour {
	private Vector3		_accel;
	private int			_step;
	private float		_delay;
	private UnityEngine.UI.Image		_childVisual;
	private int			_value;

	public FlowerScript () {
	}
	public void setParent (Transform parent) {
		transform.SetParent(parent);
	}
	public void init (Vector3 position, float radian, float delay, int value) {
		_value	= value;
		_delay	= delay;
		// Speed is a random value from 0 to 0.1 along the given angle. With a speed of 0 the
		// normalized offset is zero, so the flower starts exactly at the spawn point.
		float	speed	= Random.value * 0.1f;
		// 初期座標
		transform.localPosition	= Vector3.zero;
		_accel	= new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0.0f) * speed;
		transform.position	= position + _accel.normalized * 0.4f;
		transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		// パラメータ
		Transform	visual	= transform.FindChild("visual");
		_childVisual	= visual.GetComponent<UnityEngine.UI.Image>();
		_childVisual.enabled	= false;
		// A value of 1 gives the plain white look; any other value gets the tinted colour and a
		// scale of 1.2.
		if (_value == 1) {
			_childVisual.color	= Color.white;
			_childVisual.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		} else {
			_childVisual.color	= new Color(1.0f, 0.5f, 0.3f);
			_childVisual.transform.localScale	= new Vector3(1.2f, 1.2f, 1.2f);
		}
		gameObject.SetActive(true);
		_step	= 0;
	}
	private void unActive () {
		// 獲得したお花を加算
		_Global	global	= _Global.Instance;
		if (null == global) {
			return;
		}
		int	val	= global.getAddSEAL();
		global.setAddSEAL(val + _value);
		// 総獲得数
		global.addTotalSEAL(_value);
		// Zeroing the value means a later OnDestroy call adds nothing, so the flower is not
		// counted twice.
		_value	= 0;
		gameObject.SetActive(false);
	}
	void OnDestroy () {
		unActive();
	}
	void Update () {
		if (null == _childVisual) {
			return;
		}
		// 遅延
		if (0.0f < _delay) {
			_delay	-= Time.deltaTime;
			_childVisual.enabled	= false;
			return;
		}
		_childVisual.enabled	= true;
		Vector3		position	= transform.position;
		Vector3		accel		= _accel;
		// Movement is scaled so a 60 fps frame moves by one full accel. The 0.95 decay is applied
		// once per frame, so an accel of 0.1 drops under 0.01 after about 45 frames.
		Vector3	velocity	= accel * (Time.deltaTime * 60.0f);
		position	+= velocity;
		accel	*= 0.95f;
		if (_step == 0 && accel.magnitude <= 0.01f * (Time.deltaTime * 60.0f)) {
			_step	= 1;
		}
		if (_step == 1) {
			Transform	target	= GameObject.Find("UI_FLOWER").transform.FindChild("FlowerIcon");
			Vector3	to	= target.position - position;
			// Each frame adds 1% of the remaining offset to the target, so the pull grows with
			// distance.
			accel	+= to * 0.01f;
			// Collection happens when the target is within this frame's step, or when the target
			// lies below the flower.
			if (to.magnitude <= velocity.magnitude || to.y < 0.0f) {
				_step	= 2;
			}
		}
		if (_step == 2) {
			_step	= 0;
			unActive();
		}
		// The decayed and steered accel is written back so the next frame continues from it.
		_accel	= accel;
		transform.position	= position;
	}
}
