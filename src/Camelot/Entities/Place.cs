/*
 * Represents a location in the scene and resolves names and cameras against it. Limbo is a
 * scene-wide holding object found by name and cached, and the current place follows the camera
 * target. Find searches a given place, or else the current place, then Limbo, then the whole
 * scene, stopping at the first hit.
 */
using System.Collections.Generic;
using System.Linq;
using Camelot.Controls;
using Camelot.Extensions;
using UnityEngine;

namespace Camelot.Entities
{
    public class Place : MonoBehaviour
    {
        public const string LimboString = "Limbo";
        private List<CameraRegion> _cameraRegions = new List<CameraRegion>();

        /// <summary>
        /// Static, so every Place shares one cached lookup, which is repeated while the result is
        /// null.
        /// </summary>
        private static GameObject limbo;
        private Transform spawn;

        public static GameObject Limbo
        {
            get
            {
                if (limbo == null)
                {
                    limbo = GameObject.Find(LimboString);
                }
                return limbo;
            }
        }

        public Transform Spawn
        {
            get
            {
                if (spawn == null)
                {
                    spawn = transform.Find("Spawn", true);
                }
                return spawn;
            }
        }

        private static Place current
        {
            get
            {
                if (Camelot.Controls.Camera.Target == null)
                    return null;

                return Camelot.Controls.Camera.Target.CurrentPlace;
            }  
        }

        private List<CameraRegion> cameraRegions
        {
            get
            {
                // An empty list triggers a new search, so a place without a Cameras child or
                // without regions searches again on every call.
                if (_cameraRegions.Count == 0)
                {
                    Transform cameras = transform.Find("Cameras");
                    _cameraRegions = cameras ? cameras.GetComponentsInChildren<CameraRegion>().ToList() : new List<CameraRegion>();
                }
                return _cameraRegions;
            }
        }

        /// <summary>
        /// Returns the camera of the first region, in hierarchy order, that contains the position,
        /// or null when none does.
        /// </summary>
        internal UnityEngine.Camera GetActiveCamera(Transform transform)
        {
            foreach(CameraRegion region in cameraRegions)
            {
                if (region.Contains(transform.position))
                {
                    return region.Camera;
                }
            }
            return null;
        }

        public static GameObject Find(string name, Place place = null)
        {
            GameObject found = null;
            // With a place given, only that place is searched, and null comes back if the name is
            // missing there.
            if (place != null)
            {
                return place.gameObject.FindRecursive(name);
            }
            if (current != null)
            {
                found = current.gameObject.FindRecursive(name);
            }
            if (!found)
            {
                // Limbo is looked up by name here rather than through the cached Limbo property.
                found = GameObject.Find(LimboString).gameObject.FindRecursive(name);
            }
            if (!found)
            {
                // GameObject.Find only finds active objects, so this last step misses inactive
                // ones.
                found = GameObject.Find(name);
            }
            return found;
        }
    }
}
