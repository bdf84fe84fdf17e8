/*
 * A promotion-linked game event whose state lives in the current user's resources and dates, each
 * keyed by the event key plus a suffix. Schedule marks the key scheduled and adds it to the user's
 * scheduled list. Activate marks it active, moves it from the scheduled list to the active list,
 * and logs an analytics event with the dates and modifiers. SetTimeBox stores the start and end
 * dates only when both are set. The static members read stored dates, or clear both flags, for any
 * key without needing an instance.
 */
using System;
using System.Collections.Generic;
using Analytics;
using Engine;
using UnityEngine;
using Soomla.Store;

public class PromotionEvent : GameEvent {
	public PromotionEvent(string key, string imageURL, Color fontColor, string comingSoon, string notifTitle, string notifSubtitle,
					      List<Condition> conditions, List<Modifier> modifiers, string targetedMachine = "", string buyActionPackage = "", Promotion promo = null, bool usesTopBar = false) 
					    : base(key, imageURL, fontColor, comingSoon, notifTitle, notifSubtitle, conditions, modifiers) {
		Promotion = promo;
		UsesTopBar = usesTopBar;
		TargetedMachine = targetedMachine;
		BuyActionPackage = buyActionPackage;
	}

	public Promotion Promotion { get; set; }
	public bool UsesTopBar { get; set; }
	public DateTime ScheduledStartDate { get; set; }
	public DateTime ScheduledEndDate { get; set; }
	public string TargetedMachine { get; set; }
	public string BuyActionPackage {get; set; }

	/// <summary>
	/// Activate does not need an earlier Schedule call, because SetTimeBox sets the scheduled flag
	/// as well.
	/// </summary>
	public void Activate() {
		UserManager.Instance.User.SetResource(Key + "_active",1);

		if(!UserManager.Instance.User.ActivePromotionalEvents.Contains(Key)) {
			UserManager.Instance.User.ActivePromotionalEvents.Add(Key);
		}

		if(UserManager.Instance.User.ScheduledPromotionalEvents.Contains(Key)) {
			UserManager.Instance.User.ScheduledPromotionalEvents.Remove(Key);
		}

		SetTimeBox();

		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties["Key"] = Key;
		properties["ScheduledStartDate"] = ScheduledStartDate;
		properties["ScheduledEndDate"] = ScheduledEndDate;
		if(Modifiers != null) {
			for(int index = 0; index < Modifiers.Count; index ++) {
				// Entries are numbered by list position: two event modifiers give EventModifier0
				// and EventModifier1. Promotion modifiers use their own prefix, so the two sets
				// never overwrite each other.
				properties["EventModifier" + index] = Modifiers[index].ToString();
			}
		}

		if(Promotion != null && Promotion.Modifiers != null) {
			for(int index = 0; index < Promotion.Modifiers.Count; index ++) {
				properties["PromotionModifier" + index] = Promotion.Modifiers[index].ToString();
			}
		} 

		if (!string.IsNullOrEmpty(BuyActionPackage)) {
			properties["BuyActionPackage"] = BuyActionPackage;
		}

		if(!string.IsNullOrEmpty(TargetedMachine)) {
			properties["TargetedMachine"] = TargetedMachine;
		}

		StatsManager.Instance.LogEvent("activatePromotionEvent", properties);
    }

	/// <summary>
	/// Both Schedule and Activate run this, so an active event also stays flagged as scheduled. The
	/// dates are skipped while either one is still DateTime.MinValue, the value an unassigned
	/// DateTime property holds.
	/// </summary>
	private void SetTimeBox() {
		UserManager.Instance.User.SetResource(Key + "_scheduled",1);

		if(ScheduledStartDate != DateTime.MinValue && ScheduledEndDate != DateTime.MinValue) {
			UserManager.Instance.User.SetDate  (Key + "_StartDate",ScheduledStartDate);
			UserManager.Instance.User.SetDate  (Key + "_EndDate",  ScheduledEndDate);
		}
	}

	public void Schedule() {
		UserManager.Instance.User.SetResource(Key + "_scheduled",1);

		// As in Activate, the key is added only when missing, so repeated calls keep it once.
		if(!UserManager.Instance.User.ScheduledPromotionalEvents.Contains(Key)) {
			UserManager.Instance.User.ScheduledPromotionalEvents.Add(Key);
		}
		SetTimeBox();
	}

	/// <summary>
	/// A missing resource or a count of zero both read as not scheduled. Expire writes zero.
	/// </summary>
	public bool HasBeenScheduled() {
		Resource r = UserManager.Instance.User.GetResource(Key + "_scheduled");
    	return r != null && r.Count > 0;
    }

    public virtual bool IsActive() {
    	Resource r = UserManager.Instance.User.GetResource(Key + "_active");
    	return r != null && r.Count > 0;
    }

    public override DateTime GetNextStartDate() {
		// SetTimeBox only stores a start date when both dates are set. Without one, this answers
		// DateTime.MinValue, which means unset.
		return UserManager.Instance.User.GetDate(Key + "_StartDate").GetValueOrDefault();
	}

    public static DateTime? GetStartDateByPromoEventKey(string key)
    {
    	return UserManager.Instance.User.GetDate(key + "_StartDate");
    }

    public static DateTime? GetEndDateByPromoEventKey(string key)
    {
    	return UserManager.Instance.User.GetDate(key + "_EndDate");
    }

    /// <summary>
    /// Reads the stored date each time rather than ScheduledStartDate, so the value can differ if
    /// that property changed after SetTimeBox ran.
    /// </summary>
    public DateTime? StartDate
	{
		get { return GetStartDateByPromoEventKey(Key); }
	}

	public DateTime? EndDate
	{
		get { return GetEndDateByPromoEventKey(Key); }
	}

    /// <summary>
    /// Only the two flags are cleared. The stored dates and the user's active and scheduled lists
    /// are left as they are.
    /// </summary>
    public static void Expire(string key) {
		UserManager.Instance.User.SetResource(key + "_active",0);
		UserManager.Instance.User.SetResource(key + "_scheduled",0);
	}
}
