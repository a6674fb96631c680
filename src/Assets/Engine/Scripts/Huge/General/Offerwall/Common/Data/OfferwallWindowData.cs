/*
 * Carries the texts and sprites OfferwallWindowController builds for the window view; internal
 * setters restrict assignment.
 */
using UnityEngine;

namespace ShooterEngine.General.Offerwall.Common.Data
{
    public class OfferwallWindowData
    {
        public string Title { get; internal set; }
        public string ButtonText { get; internal set; }
        public string Caption { get; internal set; }
        public Sprite OfferIcon { get; internal set; }
        public Sprite CurrencyIcon { get; internal set; }
    }
}
