/*
 * Plain class with four private list fields; its empty constructor leaves each list null.
 */
using System.Collections.Generic;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using UnityEngine;

namespace Assets.Content.Scripts.System
{
    public class DataDictionary
    {
        private List<DataType> dataType;

        private List<LocationInfo> countrysList;
        private List<LocationInfo> continentsList;

        private List<Continents> continents;

        public DataDictionary()
        {
        }
    }
}
