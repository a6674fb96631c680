/*
 * Loads the offer list synchronously from a TextAsset obtained through the resource provider, and
 * parses it with LitJson into OfferItemData entries. LoadData must run before OffersCount or
 * GetOffer, because both read the list that LoadData sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Data;
using ShooterEngine.General.Offerwall.Storage.Interfaces;
using LitJson;
using UnityEngine;

namespace ShooterEngine.General.Offerwall.Storage.Controllers
{
    public class OfferwallInternalDataProvider : IOfferwallInternalDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private List<OfferItemData> _offers;
        
        public int OffersCount => _offers.Count;

        public OfferwallInternalDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// Throws when the asset is missing or its text is null or empty, so a bad path fails at
        /// load time and not on a later lookup.
        /// </summary>
        public void LoadData(string jsonPath)
        {
            var json = _resourceProvider.LoadAsset<TextAsset>(jsonPath);
            if (json == null)
            {
                throw new Exception($"Error. Json: {jsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(json.text))
            {
                throw new Exception($"Error. Json file is empty.");
            }

            _offers = JsonMapper.ToObject<List<OfferItemData>>(json.text);
        }

        /// <summary>
        /// Matches on Id, not on list index, and returns null when no offer has that Id.
        /// </summary>
        public OfferItemData GetOffer(int index)
        {
            return _offers.FirstOrDefault(x => x.Id == index);
        }
    }
}
