/*
 * An empty component: both Start and Update have no body, so it holds no state.
 */
using UnityEngine;

namespace Rhythm.Model.Data
{
    public class GimmickDataStore : MonoBehaviour
    {
        private void Start()
        {
            
        }

        private void Update()
        {
            
        }
    }
}
