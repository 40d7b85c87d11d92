/*
 * Makes a blood object grow slowly and fade out, destroying it once nearly transparent; if its
 * material color cannot be used, it falls back to a fixed lifetime.
 */
using System;
using UnityEngine;

public class BloodBehaviour : MonoBehaviour
{
    public bool IsDisappear = true;
    public float disapearTime = 5f;
    private float disapearTimeElapsed = 0f;
    private bool hasMaterialColorProperty = true;
    
    public void LateUpdate()
    {
        if (IsDisappear)
        {
            // Grows 0.03 units per second on each axis.
            transform.localScale = transform.localScale + new Vector3(0.03f, 0.03f, 0.03f) * Time.deltaTime;

            if (hasMaterialColorProperty)
            {
                try
                {
                    Color tmpColor = renderer.material.color;
                    // Alpha drops 0.1 per second, so from 1 it takes about 9.9 seconds to fall
                    // below 0.01.
                    renderer.material.color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, tmpColor.a - 0.1f * Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                    // After one failure the color path is never tried again and disapearTime takes
                    // over.
                    hasMaterialColorProperty = false;
                }
                
                if (hasMaterialColorProperty && renderer.material.color.a < 0.01f)
                {
                    DestroyObject(transform.gameObject);
                }
            }
            else
            {
                disapearTimeElapsed += Time.deltaTime;

                if (disapearTimeElapsed >= disapearTime)
                {
                    DestroyObject(transform.gameObject);
                }
            }
        }
    }
}
