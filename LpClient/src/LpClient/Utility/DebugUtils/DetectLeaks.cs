using UnityEngine;
using System;
using System.Collections.Generic;

namespace LpClient.Utility.DebugUtils
{
    public class DetectLeaks : MonoBehaviour //Make sure you add this class script to a game object in the scene else it won't work
    {
        public bool isDebugOn;

        void OnGUI()
        {
            if (isDebugOn)
            {
                // Searches the whole scene on every OnGUI call, which runs several times per
                // frame.
                UnityEngine.Object[] MyObjects = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object)); // To get all your objects in your scene

                Dictionary<string, int> ObjectName = new Dictionary<string, int>(); // counts the objects per type name

                //start a loop
                foreach (UnityEngine.Object o in MyObjects)
                {
                    // Counts by full type name, so types with the same short name stay apart.
                    string x = o.GetType().ToString(); //get the type of object for each object in myobjects

                    if (ObjectName.ContainsKey(x)) //if there is a key of the name of the object in the dictionary if add 1
                    {
                        ObjectName[x]++; //add to dictionary
                    }
                    else
                    {
                        ObjectName[x] = 1; //count = 1
                    }
                }

                List<KeyValuePair<string, int>> ObjectList = new List<KeyValuePair<string, int>>(ObjectName); // Next I needed to sort the list of objects by how many objects are currently being

                ObjectList.Sort(delegate (KeyValuePair<string, int> firstPair, // This time using Lists

                KeyValuePair<string, int> nextPair)
                {
                    // Comparing next to first sorts by descending count.
                    return nextPair.Value.CompareTo(firstPair.Value); // sort by count, first longest
                });

                foreach (KeyValuePair<string, int> l in ObjectList)
                {
                    GUILayout.Label(l.Key + ": " + l.Value);
                }
            }
        }
    }
}
