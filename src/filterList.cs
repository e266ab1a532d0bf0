/*
 * Holds a named entry's active flag, current value and bounds.
 */
using UnityEngine;


    public class filterList
    {
        public string name;
        public bool Active;
        public float currentInt;
        public float min;
        public float max;
}
