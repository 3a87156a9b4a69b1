/*
 * For each GameObject in items, collects its components of executableComponentType and passes that
 * array to ExecuteComponents, which runs once per item. The executableMethodName field is stored
 * with the group but is not read by the code here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rise.Triggers
{
    [System.Serializable]
    public class TriggerExecutableGroup
    {
        [SerializeField                 ]
        public List<GameObject> items                    = new List<GameObject>();
        [SerializeField                 ]
        public Type             executableComponentType;
        [SerializeField                 ]
        public string           executableMethodName;

        public void Execute()
        {
            foreach ( var item in items )
            {
                var components = item.GetComponents( executableComponentType );

                ExecuteComponents( components );
            }
        }

        private void ExecuteComponents( Component[] components )
        {
        }
    }
}
