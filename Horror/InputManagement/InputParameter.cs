/*
 * Serves as the base for named virtual inputs; the name is set once in the constructor and cannot
 * change afterward.
 */
using UnityEngine;

namespace Horror.InputManagement
{
    public abstract class InputParameter
    {
        public InputParameter(string name)
        {
            Name = name;
        }
        
        public string Name { get; private set; }
    }
}
