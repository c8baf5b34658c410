/*
 * Makes AdmostAdapter the ad backend created by the DalAdsManager base.
 */
using Pelnelin;
using UnityEngine;

public class AdsManager : DalAdsManager<AdsManager> {

    public override DalAdAdapter InitializeAdapter()
    {
        return new AdmostAdapter();
    }
}
