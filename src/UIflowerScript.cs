/*
 * Each frame shows the SEAL count in FlowerVal. When a new nonzero pending amount appears, it
 * shows that amount in FlowerPlus and plays the AddFlower animation for about two seconds. On
 * disable, endAddFlower folds the pending amount into the count through the _Global reference
 * cached in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

[RequireComponent( typeof( Animator))]
public class UIflowerScript : MonoBehaviour
{
    float _lastAddTime;
    int _lastAddFlower;

    _Global _refGlobal;
    
    // Update is called once per frame
    void Update ()
    {
        int flower = _Global.Instance.getSEAL();

        Transform node = transform.FindChild("FlowerVal");
        node.GetComponent<Text>().text = flower.ToString();

        int addFlower = _Global.Instance.getAddSEAL();
        // The animation restarts only when the pending amount differs from the last one shown.
        if( 0 != addFlower && addFlower != _lastAddFlower )
        {
            _lastAddFlower = addFlower;
            _lastAddTime = 0f;

            Transform node2 = transform.FindChild("FlowerPlus");
            // For example, 5 shows as "+5" and -3 shows as "-3".
            string addVal = (0 < addFlower)  ? "+" + addFlower.ToString() : addFlower.ToString();
            
            node2.GetComponent<Text>().text = addVal;
            
            GetComponent<Animator>().SetBool("AddFlower", true);
            GetComponent<Animator>().SetTime(0f);
        }

        // The timer runs every frame, so AddFlower is cleared two seconds after the last restart
        // and the timer then starts over.
        _lastAddTime += Time.deltaTime;
        if( 2f <= _lastAddTime)
        {
            _lastAddTime = 0f;
            GetComponent<Animator>().SetBool("AddFlower", false);
        }
    }

    void OnEnable()
    {
        _refGlobal = _Global.Instance;
    }
    void OnDisable()
    {
        endAddFlower();
        _refGlobal = null;
    }
    
    /// <summary>
    /// Returns early if no _Global reference is cached. For example, SEAL 10 with 5 pending becomes
    /// SEAL 15 with 0 pending. Clearing _lastAddFlower lets a later addition of the same amount
    /// animate again.
    /// </summary>
    public void endAddFlower()
    {
        _Global refGlobal = _refGlobal;
        if( null == refGlobal )
        {
            return;
        }

        int seal = refGlobal.getSEAL();
        int addSeal = refGlobal.getAddSEAL();
        
        seal += addSeal;
        addSeal = 0;
        
        refGlobal.setSEAL( seal );
        refGlobal.setAddSEAL( addSeal );

        _lastAddFlower = 0;
        _lastAddTime = 0f;
    }
}
