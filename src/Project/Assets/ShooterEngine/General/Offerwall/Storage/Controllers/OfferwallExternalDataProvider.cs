/*
 * Fetches the offer list asynchronously from the external config provider, unwraps it through the
 * security data provider and parses it with LitJson. LoadData finishes inside the provider's
 * callback and sets either IsLoaded or IsLoadFail. It raises OnLoaded in both cases, so
 * subscribers must read the flags to tell success from failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.PluginWrappers.ExternalProvider.Enums;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using Engine.PluginWrappers.SecurityData.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Data;
using ShooterEngine.General.Offerwall.Storage.Interfaces;
using LitJson;

namespace ShooterEngine.General.Offerwall.Storage.Controllers
{
    public class OfferwallExternalDataProvider : IOfferwallExternalDataProvider
    {
        private readonly ISecurityDataProvider _securityDataProvider;
        private readonly IExternalConfigProvider _externalConfigProvider;


        private List<OfferItemData> _offers;

        public event Action OnLoaded;

        /// <summary>
        /// This count is only valid once loading has succeeded, because _offers stays null until
        /// then.
        /// </summary>
        public int OffersCount => _offers.Count;

        public bool IsLoaded { get; private set; }
        public bool IsLoadFail { get; private set; }

        public OfferwallExternalDataProvider(IExternalConfigProvider externalConfigProvider, 
            ISecurityDataProvider securityDataProvider)
        {
            _securityDataProvider = securityDataProvider;
            _externalConfigProvider = externalConfigProvider;
        }

        public void LoadData()
        {
            _externalConfigProvider.GetString(EConfigType.Offerwall, (success, jsonData) =>
            {
                string json;
                // Both the transport result and the security unwrap must succeed. If either one
                // fails, the load counts as a failure.
                if(success && _securityDataProvider.GetDataFromJson(jsonData, out json))
                {
                    _offers = JsonMapper.ToObject<List<OfferItemData>>(json);
                    IsLoaded = true;
                }
                else
                {
                    IsLoadFail = true;
                }
                OnLoaded?.Invoke();
            });
        }

        /// <summary>
        /// Looks offers up by their Id field, not by list position. Returns null when nothing is
        /// loaded or when no offer has that Id.
        /// </summary>
        public OfferItemData GetOffer(int index)
        {
            if (!IsLoaded) return null;

            return _offers.FirstOrDefault(x => x.Id == index);
        }


        public void Dispose()
        {
            OnLoaded = null;
        }
    }
}
