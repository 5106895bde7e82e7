/*
 * Player details as received, plus helpers that turn the integer Position code into a main skill
 * index, a sort order and translated names. Codes 0 to 6 are handled explicitly, and any other
 * value takes the default branch of each method.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class PlayerData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
                
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Country { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Head { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { get; set; }
                
        [DataMember(EmitDefaultValue = false)]
        public int Talent { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Age { get; set; }

        /// <summary>
        /// Code 0 is also the int default, so a keeper's Position is not emitted and an absent
        /// value reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Position { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EndDate { get; set; }

        /// <summary>
        /// Parses EndDate through the ParseToDate extension on every read; the result is not
        /// cached.
        /// </summary>
        public DateTime EndDateValue { get { return this.EndDate.ParseToDate(); } }
               
        /// <summary>
        /// Code 0 gives 1, codes 3 and 4 give 3, codes 5 and 6 give 2, and codes 1, 2 or any
        /// unknown code give 0.
        /// </summary>
        public int GetMainSkillIndex()
        {
            switch (Position)
            {
                case 0: return 1;
                case 3:
                case 4: return 3;
                case 5:
                case 6: return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Sorts keepers first as 0, codes 1 and 2 as 1, codes 3 and 4 as 2, and codes 5, 6 and any
        /// unknown code last as 3.
        /// </summary>
        public int GetPositionOrder()
        {
            switch (Position)
            {
                case 0: return 0;
                case 1:
                case 2: return 1;
                case 3:
                case 4: return 2;
                default:
                    return 3;
            }
        }

        public string GetPositionName()
        {
            switch (Position)
            {
                case 0: return "Misc#Position#Keeper".Translate();
                case 3:
                case 4: return "Misc#Position#Midfield".Translate();
                case 5:
                case 6: return "Misc#Position#Striker".Translate();
                default:
                    return "Misc#Position#Defence".Translate();
            }
        }
        /// <summary>
        /// GetPositionName falls back to Defence, but this method falls back to Striker, so an
        /// unknown code gets different labels from the two methods.
        /// </summary>
        public string GetShortPositionName()
        {
            switch (Position)
            {
                case 0: return "Keeper".Translate();
                case 1:
                case 2: return "Defender".Translate();
                case 3:
                case 4: return "Midfielder".Translate();
                default:
                    return "Striker".Translate();
            }
        }
    }
}
