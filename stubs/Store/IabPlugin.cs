// Stand-in for the Android billing plug-in com.pririrex.iab.IabPlugin (a Java class), which can't
// be had here: the store needs an Android device and a seller account. AndroidJavaClass calls its
// static methods by reflection. It answers from the products in Store/products.txt, a frame after
// each call, as the plug-in answers through UnitySendMessage. The store is unpaid: a purchase fails
// unless a test has called PayNextPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.pririrex.iab
{
    /// <summary>
    /// The billing plug-in's calls.
    /// </summary>
    public class IabPlugin
    {
        private const string ReceiverName = "IAPManager";

        private static IabPluginComponent runner;
        private static string nextPurchaseToken;

        /// <summary>
        /// Every product id consumed, in order.
        /// </summary>
        public static List<string> Consumed = new List<string>();

        /// <summary>
        /// Answers InitComplete on the next frame with the asked products that the store sells,
        /// as id:price:title:description entries joined by ##, in the asked order.
        /// </summary>
        public static void queryInventoryAsync(bool querySkuDetails, string publicKey, string[] ids)
        {
            Debug.Log("IabPlugin.queryInventoryAsync: " + (ids == null ? 0 : ids.Length) + " ids");

            var products = LoadProducts();
            var entries = new List<string>();
            if (ids != null)
            {
                foreach (var id in ids)
                {
                    string entry;
                    if (id != null && products.TryGetValue(id, out entry))
                    {
                        entries.Add(entry);
                    }
                }
            }

            AnswerNextFrame("InitComplete", string.Join("##", entries.ToArray()));
        }

        /// <summary>
        /// Answers PurchaseComplete on the next frame: Error:reason, or id:token when a test has
        /// paid for it with PayNextPurchase.
        /// </summary>
        public static void requestPurchase(string id, string payload)
        {
            Debug.Log("IabPlugin.requestPurchase: " + id);

            string message;
            if (id == null || !LoadProducts().ContainsKey(id))
            {
                message = "Error:Item unavailable";
            }
            else if (nextPurchaseToken != null)
            {
                message = id + ":" + nextPurchaseToken;
                nextPurchaseToken = null;
            }
            else
            {
                message = "Error:Payment declined";
            }

            AnswerNextFrame("PurchaseComplete", message);
        }

        /// <summary>
        /// Consumes a bought product, so it can be bought again.
        /// </summary>
        public static void consumeAsync(string id)
        {
            Debug.Log("IabPlugin.consumeAsync: " + id);
            Consumed.Add(id);
        }

        /// <summary>
        /// Makes the next purchase of a sold product succeed with that token (for tests).
        /// </summary>
        public static void PayNextPurchase(string token)
        {
            nextPurchaseToken = token;
        }

        /// <summary>
        /// Forgets payments and consumed products (for tests).
        /// </summary>
        public static void Reset()
        {
            nextPurchaseToken = null;
            Consumed.Clear();
        }

        /// <summary>
        /// The products in Store/products.txt, by id: one id:price:title:description line each.
        /// </summary>
        private static Dictionary<string, string> LoadProducts()
        {
            var products = new Dictionary<string, string>();
            var path = Path.Combine(AppContext.BaseDirectory, "Store", "products.txt");
            if (!File.Exists(path))
            {
                Debug.LogError("IabPlugin: no product list at " + path);
                return products;
            }

            foreach (var rawLine in File.ReadAllLines(path))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                var id = line.Split(':')[0];
                products[id] = line;
            }
            return products;
        }

        private static void AnswerNextFrame(string method, string message)
        {
            // A destroyed object equals null, so a runner lost with its object is made again.
            if (runner == null)
            {
                var go = new GameObject("IabPlugin");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<IabPluginComponent>();
            }
            runner.StartCoroutine(Answer(method, message));
        }

        private static IEnumerator Answer(string method, string message)
        {
            yield return null;

            var receiver = GameObject.Find(ReceiverName);
            if (receiver == null)
            {
                Debug.LogError("IabPlugin: no object named " + ReceiverName + " for " + method);
                yield break;
            }
            receiver.SendMessage(method, message);
        }
    }

    /// <summary>
    /// The component, on a hidden object kept across scene loads, that sends the answers.
    /// </summary>
    internal class IabPluginComponent : MonoBehaviour
    {
    }
}
