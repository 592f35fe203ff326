/*
 * Turns JSON text decoded by MiniJSON into GameItem objects. ParseItems expects a top-level object
 * with a "games" list and hands each element to the constructor. The constructor reads four keys
 * from that element's dictionary into string properties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MoreGames
{
    public class GameItem
    {
        private GameItem() {}

        public GameItem(object jsonData)
        {
            // If the element is not an IDictionary, dic is null and the indexer below throws. A
            // value that is not a string becomes null.
            var dic = jsonData as IDictionary;
            Header = dic["header"] as string;
            Description = dic["description"] as string;
            ImageUrl = dic["imageurl"] as string;
            DownloadUrl = dic["downloadurl"] as string;
        }

        public string Header { get; set; }
        public string Description { get; set; }
        public string ImageUrl {get;  set;}
        public string  DownloadUrl {get;  set;}


        #region parse items

        public static List<GameItem> ParseItems(string json)
        {
            var list = new List<GameItem>();
            var jsonData = MiniJSON.jsonDecode(json);
            
            var dic = jsonData as IDictionary;
            // The "games" value must be a list, or the foreach throws on null.
            var games = dic["games"] as IList;
            foreach (var  game in games)
            {
                list.Add(ParseItem(game));
            }
           
            return list;
        }

        public static GameItem ParseItem(object jsonData)
        {
            return new GameItem(jsonData);
        }

        #endregion
        
    }
}
