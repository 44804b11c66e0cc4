using System.Collections;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        [SerializeField] private float m_PersistTime;           // The time that the mark persists before it is destroyed.

        private IEnumerator Start()
        {
            // once the trail is detached, destroy it after the persist time.
            while (true)
            {
                // Checked once per frame; the mark counts as detached when its parent has no
                // parent.
                yield return null;
                if (transform.parent.parent == null)
                {
                    Destroy(gameObject, m_PersistTime);
                }
            }
        }
    }
}
