/*
 * Declares the callback signatures for ad events: failure with a message, failure to show, ready
 * with a network name and an ecpm value, show, complete and dismiss.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

namespace AMR
{
    public class AMRAdView
    {
        public delegate void EventDelegateFail(string errorMessage);

        public delegate void EventDelegateFailToShow();

        public delegate void EventDelegateReady(string networkName, double ecpm);

        public delegate void EventDelegateShow();

        public delegate void EventDelegateComplete();

        public delegate void EventDelegateDismiss();
    }
}
