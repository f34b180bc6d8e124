/*
 * Keeps scenarios in insertion order and answers lookups over them: by id, by position, and by
 * type for the first Default, Optimized or Improved scenario. Each lookup scans the list from the
 * front and returns the first match or null. RemoveTemporaryScenarios drops the scenarios flagged
 * Temporary, and CheckConsistency checks the one-each rule for the three special types that those
 * lookups depend on.
 */
using System.Collections.Generic;

namespace Vellalia.eSankey.Calculation.DomainModel.Scenarios
{
	public class ScenarioCollection
    {
        List<Scenario> items = new List<Scenario>();

        /// <summary>
        /// Exposes the live list, so items added through it skip the duplicate-id check in Add.
        /// </summary>
        public List<Scenario> Items
        {
            get
            {
                return items;
            }
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Adds only when no scenario with the same id is present, compared with ScenarioId's ==
        /// operator; on a duplicate the argument is still returned rather than the stored scenario,
        /// so the result doesn't show whether it was added.
        /// </summary>
        public Scenario Add(Scenario scenario)
        {
            if (this.Find(scenario.Id) == null)
            {
                this.items.Add(scenario);
            }
            return scenario;
        }

        public void Remove(ScenarioId id)
        {
            // Scans from the end and stops at the first match, so only the last scenario with this
            // id is removed and any earlier duplicates stay.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if (Items[i].Id == id)
                {
                    this.Items.RemoveAt(i);
                    break;
                }
            }
        }

        public void RemoveTemporaryScenarios()
        {
            // Walking backwards keeps unvisited indices valid after RemoveAt: with [temp, kept,
            // temp], index 2 goes, index 1 stays, index 0 goes, leaving [kept].
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if (Items[i].Temporary)
                {
                    this.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns the first scenario whose id matches, or null when none does or the list is
        /// empty.
        /// </summary>
        public Scenario Find(ScenarioId id)
        {
            Scenario s = null;
            foreach (Scenario item in this.Items)
            {
                if (item.Id == id)
                {
                    s = item;
                    break;
                }
            }
            return s;
        }

        public Scenario this[int idx]
        {
            get
            {
                // Throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
                return items[idx];
            }
        }

        /// <summary>
        /// Returns the first Default scenario or null; when CheckConsistency passes there is
        /// exactly one.
        /// </summary>
        public Scenario Default
        {
            get
            {
                Scenario s = null;
                foreach (Scenario item in this.items)
                {
                    if (item.ScenarioType == ScenarioType.Default)
                    {
                        s = item;
                        break;
                    }
                }
                return s;
            }
        }

        public Scenario Optimized
        {
            get
            {
                Scenario s = null;
                foreach (Scenario item in this.items)
                {
                    if (item.ScenarioType == ScenarioType.Optimized)
                    {
                        s = item;
                        break;
                    }
                }
                return s;
            }
        }

        public Scenario Improved
        {
            get
            {
                Scenario s = null;
                foreach (Scenario item in this.items)
                {
                    if (item.ScenarioType == ScenarioType.Improved)
                    {
                        s = item;
                        break;
                    }
                }
                return s;
            }
        }

        /// <summary>
        /// Skips Improved scenarios even when activated, so if only an Improved scenario is
        /// activated this returns null.
        /// </summary>
        public Scenario FirstActivatedScenario
        {
            get
            {
                Scenario s = null;
                foreach (Scenario item in this.items)
                {
                    if (item.Status == ScenarioActivationType.Activated &&
                        item.ScenarioType != ScenarioType.Improved)
                    {
                        s = item;
                        break;
                    }
                }
                return s;
            }
        }

        /// <summary>
        /// Returns false and fills message when the collection has fewer than 3 items, no activated
        /// scenario, or a default, optimized or improved count other than 1. Messages are appended, so
        /// several failures produce one combined text.
        /// </summary>
        public bool CheckConsistency(out string message)
        {
            bool isConsistent = true;
            message = string.Empty;

            // Below three items the type counts are never tallied, so only this single message is
            // produced even when nothing is activated.
            if (this.Count < 3)
            {
                isConsistent = false;
                message += "Scenario collection must contain exactly 1 default scenario 1 scenario 'optimized' and 1 scenario 'improved'!";
            }
            else
            {
                bool hasActivatedScenario = false;
                int defaultCount = 0;
                int optimizedCount = 0;
                int improvedCount = 0;
                // One pass counts each special type and notes whether any scenario is activated;
                // scenarios of any type count toward activation here, including Improved.
                foreach (Scenario item in this.items)
                {
                    if (item.ScenarioType == ScenarioType.Default)
                    {
                        defaultCount++;
                    }
                    if (item.ScenarioType == ScenarioType.Optimized)
                    {
                        optimizedCount++;
                    }
                    if (item.ScenarioType == ScenarioType.Improved)
                    {
                        improvedCount++;
                    }
                    if (item.Status == ScenarioActivationType.Activated)
                    {
                        hasActivatedScenario = true;
                    }
                }

                if (!hasActivatedScenario)
                {
                    isConsistent = false;
                    // Ends with a space so a following message reads as a second sentence; e.g.
                    // three deactivated Default scenarios yield this text followed by the count
                    // message, and false.
                    message += "At least 1 scenario must be activated! ";
                }

                // Default, Optimized and Improved counts must each be exactly 1.
                if (defaultCount != 1 || optimizedCount != 1 || improvedCount != 1)
                {
                    isConsistent = false;
                    message += "Scenario collection must contain exactly 1 default scenario, 1 scenario 'optimized' and 1 scenario 'improved'!";
                }
            }
            return isConsistent;
        }
    }
}
