/*
 * Checks a JSON envelope that holds encrypted data and its hash. It returns the decrypted text
 * only when the salted MD5 of that text matches the stored hash. Both decryption and hashing go
 * through the injected encrypt controller.
 */
using Engine.PluginWrappers.SecurityData.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.PluginWrappers.SecurityData.Controllers
{
    /// <summary>
    /// Провайдер для загрузки необходимых данных для игры
    /// </summary>
    public class SecurityDataProvider : ISecurityDataProvider
    {
        private readonly IEncryptController _encryptController;

        public SecurityDataProvider(IEncryptController encryptController)
        {
            _encryptController = encryptController;
        }

        /// <summary>
        /// Возвращает данные из JSON
        /// </summary>
        /// <param name="jsonData">JSON строка</param>
        /// <param name="result">Найденые данные</param>
        /// <returns>true - данные верны, false - данные повреждены</returns>
        public bool GetDataFromJson(string jsonData, out string result)
        {
            result = null;
            if (String.IsNullOrEmpty(jsonData)) return false;
            try
            {
                var dict = MiniJson.Json.Deserialize(jsonData) as Dictionary<string, object>;
                // Input that is not a JSON object, such as an array or a bare value, leaves dict
                // null and counts as damaged.
                if (dict == null) return false;

                if (dict.TryGetValue("hash", out var value))
                {
                    var hash = value as string;
                    if (dict.TryGetValue("data", out value))
                    {
                        var encryptData = value as string;
                        // Decrypts with the controller's own password. A non-string "data" value
                        // leaves encryptData null, which makes decryption throw; the catch below
                        // turns that into false.
                        var rawData = _encryptController.DecryptString(encryptData);

                        // The hash covers the decrypted text, so {"hash":h,"data":d} passes only
                        // when h equals GetSaltMD5 of the decrypted d.
                        if (hash == _encryptController.GetSaltMD5(rawData))
                        {
                            result = rawData;
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, Base64 decoding or decryption are logged and reported
                // as false instead of propagating.
                Debug.LogError(ex.Message);
            }
            return false;
        }
    }
}
