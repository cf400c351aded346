/*
 * Deactivates its GameObject on enable whenever today falls outside a fixed date window.
 */
using System;
using UnityEngine;

public class HalloweenSwitcherLocation : MonoBehaviour {
    private DateTime halloweenStartPeriod = new DateTime(2017, 10, 13);
    private DateTime halloweenEndPeriod   = new DateTime(2017, 11, 05);

    private void OnEnable() {
        gameObject.SetActive(Init());
    }

    private Boolean Init() {
        // Both ends are inclusive. Today has no time part, so the whole last day counts.
        return DateTime.Today >= halloweenStartPeriod && DateTime.Today <= halloweenEndPeriod;
    }
}
