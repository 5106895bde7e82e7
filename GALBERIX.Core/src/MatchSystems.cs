/*
 * Describes a match system as a named list of fields and maps each field's fixed id to a slot
 * index and a corner point. MatchSystemData only groups its fields. Each MatchSystemFieldData
 * computes DropInfo on demand from its own Id alone, with no shared state. The lookup is a chain
 * of string comparisons against hard-coded ids, so a new field id needs its own line here before
 * it gets an index.
 */
using System;
using System.Collections.Generic;

namespace GALBERIX.Core
{
    #region Details

    /// <summary>
    /// A system with its id, display name and field list; the class holds no logic and does not
    /// check that Fields is set.
    /// </summary>
    public class MatchSystemData
	{
		public Guid Id { get; set; }
		public string Name { get; set; }

		public List<MatchSystemFieldData> Fields { get; set; }
    }

    /// <summary>
    /// One field of a system; Id alone selects its DropInfo entry, while PositionId is carried
    /// along but not read by the lookup.
    /// </summary>
    public class MatchSystemFieldData
    {
        public Guid Id { get; set; }
        public Guid PositionId { get; set; }

		/// <summary>
		/// Computed on every read, it returns the formation index and corner point tied to this
		/// field's Id. Indices run from 0 to 16, each shared by exactly five ids, and -1 marks an
		/// id that is not listed.
		/// </summary>
		public (int FormationIndex, Point CornerLocation) DropInfo
		{
			get
			{
				// Guid.ToString() yields the 36-character hyphenated form, and lowering it makes
				// the text match the lowercase literals below; a new string is allocated on each
				// read.
				var id = this.Id.ToString().ToLower();

				// Index 0 and indices 11 to 16 carry Point.Zero for all five of their ids, so
				// callers get only a slot index for those fields.
				if (id == "8de71034-69a4-4f1f-a5f5-4274dbfd120d" ||
					id == "f3bb683a-2098-4627-92a7-8bfeae14629e" ||
					id == "4ed2bc44-5a04-4b1f-bead-69c3772e01ba" ||
					id == "7bb07f2c-0929-4adf-830a-69484b6396df" ||
					id == "ba6aec93-5e61-4911-9c2b-f68ff6a424a6")
					return (0, Point.Zero);

				// Indices 1 to 10 pair each id with its own point; for example, a field whose Id
				// is 98c41169-d349-4bc1-bb2f-8e595a7c63d6 yields (1, (0.26, 0.13)).
				if (id == "98c41169-d349-4bc1-bb2f-8e595a7c63d6") return (1, new Point(0.26f, 0.13f));
				if (id == "22be4668-cc33-415c-8204-8296c5ba7e20") return (1, new Point(0.19f, 0.2f));
				if (id == "00379f06-264b-4280-a499-bbfd0e7b782b") return (1, new Point(0.245f, 0.13f));
				if (id == "648f35ab-ea1a-497d-88a6-814c738eafd5") return (1, new Point(0.195f, 0.22f));
				if (id == "d9022f1d-245e-48ca-b4d0-2b38238678bd") return (1, new Point(0.292f, 0.15f));

				// Points can repeat inside a group: the first and third ids here both give (0.18,
				// 0.32), so a point alone does not single out a field.
				if (id == "c56e6984-e395-42c1-bb8c-519ba57c2321") return (2, new Point(0.18f, 0.32f));
				if (id == "a5cb9918-28ef-4ae7-a4fc-8b5faddbaaf3") return (2, new Point(0.19f, 0.45f));
				if (id == "c010adb2-dfdf-413b-ac55-33a67a3ca78f") return (2, new Point(0.18f, 0.32f));
				if (id == "9b6e83d9-d1c4-4732-a9b3-a327187a4e2e") return (2, new Point(0.17f, 0.45f));
				if (id == "1859d7ab-f953-406c-a679-4ddbe20dfa28") return (2, new Point(0.225f, 0.24f));

				// Comparisons run top to bottom and the first match returns. An unlisted id is
				// compared against all 85 literals before it falls through.
				if (id == "d60459d4-923e-4fc6-b5c8-edd25c6b914e") return (3, new Point(0.18f, 0.6f));
				if (id == "804e6fdb-238a-45fb-917a-8d57307aed8b") return (3, new Point(0.19f, 0.69f));
				if (id == "e322a971-4d65-4aa6-ab62-f8a2730af148") return (3, new Point(0.18f, 0.6f));
				if (id == "c6830aba-6d67-4513-8eae-a92adcd6a5d7") return (3, new Point(0.195f, 0.7f));
				if (id == "5ea2add2-69e2-47a6-97bd-a6b0493ab325") return (3, new Point(0.17f, 0.445f));

				if (id == "d4e65be2-6e62-45a4-9444-077ded913231") return (4, new Point(0.26f, 0.75f));
				if (id == "3172b541-a320-4913-8530-beaacd7f6288") return (4, new Point(0.48f, 0.15f));
				if (id == "61e3c1d8-597d-4e16-88cc-cca6bf66b6c2") return (4, new Point(0.245f, 0.75f));
				if (id == "3e24d922-229e-4c1b-a66d-21ccd328f566") return (4, new Point(0.4f, 0.135f));
				if (id == "b5a54b1d-3930-484b-b61f-b1be61a2f8d2") return (4, new Point(0.225f, 0.64f));

				if (id == "99dbab26-5265-4407-9cc8-aeeab1ddaad7") return (5, new Point(0.39f, 0.2f));
				if (id == "d9dfe7b8-4a23-41aa-b71a-0ba378e5c75a") return (5, new Point(0.4f, 0.25f));
				if (id == "babe1294-6b4a-49fd-bc58-c3d6152095e6") return (5, new Point(0.43f, 0.13f));
				if (id == "0b7db683-e142-425e-8d7a-68c5452a5e50") return (5, new Point(0.33f, 0.33f));
				if (id == "8a0b5f2c-e648-40cf-9cc1-168ffe41e286") return (5, new Point(0.292f, 0.73f));

				if (id == "1fdc663f-4922-4514-b564-2d80d6025c1d") return (6, new Point(0.39f, 0.46f));
				if (id == "efd61d32-7de4-48a5-bac2-1c54b733a8d9") return (6, new Point(0.315f, 0.445f));
				if (id == "a1a5eb5b-c579-4ba9-8f91-36065f3fc21c") return (6, new Point(0.35f, 0.32f));
				if (id == "166c7909-733e-4b83-af5a-704f2950e822") return (6, new Point(0.33f, 0.575f));
				if (id == "3caef5fc-1777-426d-a1ef-ab6e50b53c37") return (6, new Point(0.46f, 0.135f));

				if (id == "4e9d680f-a45d-4728-aa23-664299f6e645") return (7, new Point(0.39f, 0.72f));
				if (id == "3b5a3e88-fc2b-4a72-a4bb-ed30e553d767") return (7, new Point(0.4f, 0.59f));
				if (id == "0dbf97a9-2994-4804-af19-d79146763450") return (7, new Point(0.35f, 0.585f));
				if (id == "b78d0b6b-0b5a-468a-b1de-e70d58612bf0") return (7, new Point(0.4f, 0.745f));
				if (id == "d9f82a6c-e8bf-4414-b23f-7ee7976cfb85") return (7, new Point(0.39f, 0.33f));

				if (id == "57b45d92-34b1-45d6-80cd-02ed9756cf2f") return (8, new Point(0.52f, 0.13f));
				if (id == "6ff453c9-b859-407f-8089-1a5ddb08020e") return (8, new Point(0.48f, 0.73f));
				if (id == "e6b7a868-eac2-4e32-a153-ed3a4fefb90c") return (8, new Point(0.43f, 0.75f));
				if (id == "30bae146-8d76-4543-b43f-3d6dd1a3b492") return (8, new Point(0.52f, 0.18f));
				if (id == "6098add9-b168-48f2-97bb-94655b8db931") return (8, new Point(0.39f, 0.575f));

				if (id == "30cdc69a-ae5f-435c-9d5f-62a62b0a1d94") return (9, new Point(0.59f, 0.46f));
				if (id == "75e94fb7-40bf-4e96-9dda-2611894997a6") return (9, new Point(0.59f, 0.265f));
				if (id == "fc69c9fc-8ea4-4232-94b5-8965dcc1143c") return (9, new Point(0.57f, 0.28f));
				if (id == "9bd1535f-7236-4f09-bbd0-7c2395dd998d") return (9, new Point(0.59f, 0.455f));
				if (id == "fc3d07d2-97d3-43d6-b943-1c879205e892") return (9, new Point(0.46f, 0.745f));

				if (id == "c41a599d-7ec9-408e-91dc-26f193d7d801") return (10, new Point(0.52f, 0.75f));
				if (id == "8f886238-4f3a-438f-b447-77aac37122dd") return (10, new Point(0.59f, 0.58f));
				if (id == "10822890-8ba1-47cf-8c27-f3f4edeeebfb") return (10, new Point(0.57f, 0.58f));
				if (id == "daf51a98-2aa7-4dde-9665-bc874e1fdd14") return (10, new Point(0.52f, 0.7f));
				if (id == "5b003a02-039f-4dc6-a2d3-cb80c3bd6078") return (10, new Point(0.57f, 0.455f));

				// These five ids map to index 11 with no point, like the index 0 group; only the
				// index is meaningful for them.
				if (id == "d16c6850-8539-49d4-802f-15db884dc3da" ||
					id == "1f4064ce-cf53-40a8-bf1d-730b6940e200" ||
					id == "4dec2146-a7de-4d18-bc94-ca0353548121" ||
					id == "aa74f80a-fd79-4e37-9fb7-bf8f86b2d204" ||
					id == "0413955f-aba4-4c23-a72e-7997790c0dcd")
					return (11, Point.Zero);

				if (id == "a3851e3a-e5a9-4f44-8fd1-58b06911eac3" ||
					id == "f56dc7ee-8d5f-471c-b36e-ea8bcac33f46" ||
					id == "333da35b-d8a0-4eac-a477-63664bfdc47d" ||
					id == "01805f79-253f-4c43-adb0-814f75bafa05" ||
					id == "3e474d5a-b5e8-422b-83e8-206fdf561f05")
					return (12, Point.Zero);

				if (id == "030dd8b8-c6ac-4c08-b54a-e3b2edb00078" ||
					id == "31f630be-f233-4f6d-a86e-92b3c85013d4" ||
					id == "7cf6be21-5c82-44b8-9473-b69d53365235" ||
					id == "e2753e2b-7939-458c-b8b6-38b183006050" ||
					id == "f05fe67f-71e0-4a09-9a40-4a34ed4c6134")
					return (13, Point.Zero);

				if (id == "ab87c376-08ae-4db1-9935-08ace2c6cdb7" ||
					id == "ea3b222b-3b40-4f1c-8b81-bdb6b4ce6610" ||
					id == "7a5cb113-012d-429c-86fe-1086b0499e04" ||
					id == "af917eed-ffdf-410d-8a71-68e5b2cf71bb" ||
					id == "26fecf98-44d8-49dd-85fe-3b2c5f48ed88")
					return (14, Point.Zero);

				if (id == "fb9d6b8a-20e6-4cca-badd-f55d8a321f5a" ||
					id == "fb83bf5f-c328-4126-b7c3-d6f76576ff5a" ||
					id == "50c1e326-b8a4-4a82-8211-7bed071de767" ||
					id == "b2646659-2425-4fa8-973d-45f3e1f89b0a" ||
					id == "820737f5-8008-495b-b137-4e833cfb69ce")
					return (15, Point.Zero);

				if (id == "40676fbd-dd08-4fff-baa9-978fe54a37e3" ||
					id == "2ac4d94f-c729-482e-95f2-98891acd6801" ||
					id == "b27584c8-d4ec-4be3-ac20-9c3947547e6c" ||
					id == "81d16430-089d-4238-a573-9ff8dedab032" ||
					id == "b51ea971-ba1d-4356-b0ae-f0a1e5d60b1f")
					return (16, Point.Zero);


				// Any id not listed above lands here. Because -1 lies outside the 0 to 16 range,
				// code that uses FormationIndex as a slot must test for it first.
				return (-1, Point.Zero);
			}
		}
	}

	#endregion

}
