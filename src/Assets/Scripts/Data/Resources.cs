/*
 * Holds seven amounts as doubles, gold plus the six element resources, reachable either as fields
 * or by lowercase string key. Get and Add(string) share the same seven keys and throw
 * ArgumentException on any other key. Add changes this object in place, while both Multiply
 * overloads return a new instance. GetResourcesAsList fixes the key order that the dictionary and
 * ToString reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Idle.Data
{
    [Serializable]
    public class Resources
    {
        public double Gold;
        public double Fire;
        public double Water;
        public double Air;
        public double Ether;
        public double Mind;
        public double Spirit;

        /// <summary>
        /// Keys must be exact lowercase strings: "Gold" falls to default and throws, and so does
        /// null, since a null string matches no case.
        /// </summary>
        public double Get(string type)
        {
            switch (type)
            {
                case "gold":
                    return Gold;
                case "fire":
                    return Fire;
                case "water":
                    return Water;
                case "air":
                    return Air;
                case "ether":
                    return Ether;
                case "mind":
                    return Mind;
                case "spirit":
                    return Spirit;
                default:
                    throw new ArgumentException("Unknown resource type " + type);
            }
        }

        /// <summary>
        /// Adds to the named field in place; a negative count subtracts and nothing clamps, so Gold
        /// 5 with Add("gold", -8) leaves -3.
        /// </summary>
        public void Add(string type, double count)
        {
            switch (type)
            {
                case "gold":
                    Gold += count;
                    break;
                case "fire":
                    Fire += count;
                    break;
                case "water":
                    Water += count;
                    break;
                case "air":
                    Air += count;
                    break;
                case "ether":
                    Ether += count;
                    break;
                case "mind":
                    Mind += count;
                    break;
                case "spirit":
                    Spirit += count;
                    break;
                default:
                    throw new ArgumentException("Unknown resource type " + type);
            }
        }

        public void Add(Resources other)
        {
            // A null other adds nothing instead of throwing.
            if (other == null)
            {
                return;
            }

            Gold += other.Gold;
            Fire += other.Fire;
            Water += other.Water;
            Air += other.Air;
            Ether += other.Ether;
            Mind += other.Mind;
            Spirit += other.Spirit;
        }

        /// <summary>
        /// Scales every field into a new object: with Gold 10 and a factor of 1.5 the result has
        /// Gold 15, while this object keeps 10.
        /// </summary>
        public Resources Multiply(double factor)
        {
            return new Resources
            {
                Gold = Gold * factor,
                Fire = Fire * factor,
                Water = Water * factor,
                Air = Air * factor,
                Ether = Ether * factor,
                Mind = Mind * factor,
                Spirit = Spirit * factor
            };
        }

        /// <summary>
        /// Multiplies field by field rather than summing: Gold 10 times other Gold 2 gives 20, and
        /// any field that is 0 in other comes out 0. Unlike Add, a null other throws.
        /// </summary>
        public Resources Multiply(Resources other)
        {
            return new Resources
            {
                Gold = Gold * other.Gold,
                Fire = Fire * other.Fire,
                Water = Water * other.Water,
                Air = Air * other.Air,
                Ether = Ether * other.Ether,
                Mind = Mind * other.Mind,
                Spirit = Spirit * other.Spirit
            };
        }

        /// <summary>
        /// Returns true only when every field covers the cost, and subtracts nothing. Gold 100 and
        /// Fire 0 against a cost of Fire 1 returns false despite the gold.
        /// </summary>
        public bool CanSpend(Resources cost)
        {
            return Gold >= cost.Gold
                && Fire >= cost.Fire
                && Water >= cost.Water
                && Air >= cost.Air
                && Ether >= cost.Ether
                && Mind >= cost.Mind
                && Spirit >= cost.Spirit;
        }

        /// <summary>
        /// Always returns seven pairs in the order gold, fire, water, air, ether, mind, spirit,
        /// zeros included, in a new list on each call.
        /// </summary>
        public List<KeyValuePair<string, double>> GetResourcesAsList()
        {
            return new List<KeyValuePair<string, double>>
            {
                new KeyValuePair<string, double>("gold", Gold),
                new KeyValuePair<string, double>("fire", Fire),
                new KeyValuePair<string, double>("water", Water),
                new KeyValuePair<string, double>("air", Air),
                new KeyValuePair<string, double>("ether", Ether),
                new KeyValuePair<string, double>("mind", Mind),
                new KeyValuePair<string, double>("spirit", Spirit)
            };
        }

        public Dictionary<string, double> GetResourcesAsDict()
        {
            // The seven keys are distinct, so ToDictionary cannot hit a duplicate key.
            return GetResourcesAsList().ToDictionary(x => x.Key, x => x.Value);
        }

        public override string ToString()
        {
            // Keeps only non-zero entries as key:value joined by spaces, so Gold 5 and Fire 2 give
            // "gold:5 fire:2". When every field is zero it returns gold:0 rather than an empty
            // string.
            var parts = GetResourcesAsList().Where(x => x.Value != 0).Select(x => x.Key + ":" + x.Value).ToList();
            return parts.Count > 0 ? string.Join(" ", parts) : "gold:0";
        }
    }
}
