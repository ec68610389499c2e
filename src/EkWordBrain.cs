/*
 * Remembers which 2D collider is inside this object's trigger. Enter stores its GameObject in
 * otherObject, and exit clears it. The other trigger and collision callbacks only log when
 * EkInitManager.LOG_LOCK is set. EkWordMainBox sets isPress and reads otherObject, zhezhao and
 * isTop when deciding whether a dropped card landed here.
 */
using UnityEngine;

public class EkWordBrain : MonoBehaviour
{
	public GameObject zhezhao;
    public GameObject otherObject;
    public bool isPress;
    public bool isTop;
	
	void OnTriggerEnter2D(Collider2D other) 
	{
        if (EkInitManager.LOG_LOCK)
        {
            Debug.Log("OnTriggerEnter2D");
        }
		otherObject = other.gameObject;
    }
    void OnTriggerStay2D(Collider2D other) 
    {
        if (EkInitManager.LOG_LOCK)
        {
            Debug.Log("OnTriggerStay2D");
        }
    }
    void OnTriggerExit2D(Collider2D other) 
    {
        if (EkInitManager.LOG_LOCK)
        {
            Debug.Log("OnTriggerExit2D");
        }
		// Any exit clears the field, even when another overlapping collider is still inside.
		otherObject = null;
        
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (EkInitManager.LOG_LOCK)
        {
            Debug.Log("OnCollisionEnter2D");
        }
    }
    void OnCollisionStay2D(Collision2D coll)
    {
        if (EkInitManager.LOG_LOCK)
        {
            Debug.Log("OnCollisionEnter2D");
        }
    }
    void OnCollisionExit2D(Collision2D coll)
    {
        if (EkInitManager.LOG_LOCK)
        {
            Debug.Log("OnCollisionEnter2D");
        }
    }
    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
