/*
 * Serializable table-of-contents data: a list of tables, each with a title and a list of string
 * entries. Each entry is wrapped in a Value object, which gives it its own foldout in the
 * Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableOfContentStringData
{
    [System.Serializable]
    public class Table
    {
        public string title;
        [System.Serializable]

        public class Value
        {
            public string value;
        }

        public List<Value> values = new List<Value>();
    }
    public List<Table> tableOfData = new List<Table>();
}
