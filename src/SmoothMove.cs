/*
 * Flies the object from its current position toward targetPos along a dipping arc while shrinking
 * it, then destroys it. Start runs the StartMove coroutine once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SmoothMove : MonoBehaviour
{


   public Vector3 targetPos;

   private void Start()
   {
       StartCoroutine(StartMove());
   }

   public void setParentPos(GameObject posObject) {
       transform.parent.SetParent(posObject.transform);
   }

   private IEnumerator StartMove()
   {
       AnimationCurve curveX = new AnimationCurve(new Keyframe(0, transform.position.x), new Keyframe(0.5f, targetPos.x)); // Setup curve to move x position
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, transform.position.y), new Keyframe(0.5f, targetPos.y)); // Set up curve to move y position, but adjust intermediates
        curveY.AddKey(.2f, transform.position.y - 4); // Makes it dip down a bit when halfway

        float timeToStartMove = Time.time;

        Vector3 start = transform.position;
        float rand = Random.Range(0.4f, 0.6f);

        float distCovered = 0;
        float scale;

        while (distCovered < 1)
        {
            // Progress grows at a random 0.4 to 0.6 per second, so the loop lasts about 1.7 to 2.5
            // seconds, while the curve keys end at 0.5.
            distCovered = (Time.time - timeToStartMove) * (rand);
            Debug.Log("distCovered:" + distCovered);
 

            transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            // Shrinks 1.2 times as fast as progress, clamped at zero: progress 0.5 gives scale
            // 0.4, and scale reaches zero from about 0.83.
            scale = (1-distCovered*1.2f<0)? 0 : 1-distCovered*1.2f;
           
           transform.localScale = new Vector3(scale, scale, scale);

            yield return new WaitForEndOfFrame();
        }

        Destroy(gameObject);
   }
}
