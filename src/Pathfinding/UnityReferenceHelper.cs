/*
 * Keeps a serialized GUID string on each instance, creating one when it is null or empty and
 * replacing it when another loaded helper has the same value. ExecuteInEditMode makes Awake run in
 * the editor as well, and Awake just calls Reset.
 */
using UnityEngine;

namespace Pathfinding
{
    [UnityEngine.ExecuteInEditMode]
    public class UnityReferenceHelper : MonoBehaviour
    {
        public string GetGUID()
        {
            return guid;
        }

        [HideInInspector]
        [SerializeField]
        private string guid;

        public void Awake()
        {
            Reset();
        }

        public void Reset()
        {
            if (guid == null || guid == System.String.Empty)
            {
                guid = Pathfinding.Util.Guid.NewGuid().ToString();
                Debug.Log("Created new GUID - " + guid);
            }
            else
            {
                // Duplicates can appear when an object is copied along with its serialized guid;
                // only this instance's value changes, at the first match found.
                var helpers = FindObjectsOfType(typeof(UnityReferenceHelper)) as UnityReferenceHelper[];

                foreach (var helper in helpers)
                {
                    if (helper != this && guid == helper.guid)
                    {
                        guid = Pathfinding.Util.Guid.NewGuid().ToString();
                        Debug.Log("Created new GUID - " + guid);
                        break;
                    }
                }
            }
        }
    }
}
