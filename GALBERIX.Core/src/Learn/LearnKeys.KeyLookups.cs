using System.Collections.Generic;
using GALBERIX.Core.Keyboards;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Learn
{
    public static partial class LearnKeys
    {
        // What a key yields on a layout, before rendering: InScript's own characters, or the
        // QWERTY characters that the English and the Remington (Kruti) boards type. null: no such key.
        public static string UnitFor(string layout, string code, bool shift = false) =>
            (layout == "mangal-inscript" ? Layouts.Inscript : Layouts.Qwerty).TryGetValue(code, out var k) ? k[shift ? 1 : 0] : null;

        // A key id's plain label as the layout renders it, its code and its shift.
        public static (string BaseCh, string Code, bool Shift) KeyCap(string keyboard, string id)
        {
            var step = ParseKeyId(id);
            return (KeyLabels(keyboard).TryGetValue(step.Code, out var l) ? l[0] : "", step.Code, step.Shift);
        }

        // How many of the wanted keys from `at` on one InScript key stands for (ज्ञ, त्र, क्ष, श्र, ्र, र्); 0 if none.
        public static int ShortcutSteps(string keyboard, string keyId, IList<KeyStep> keys, int at)
        {
            if (keyboard != "mangal-inscript" || keyId == null) return 0;
            var step = ParseKeyId(keyId);
            var unit = UnitFor(keyboard, step.Code, step.Shift);
            var want = unit == null ? new List<string>() : Js.CodePoints(unit);
            if (want.Count < 2 || at + want.Count > keys.Count) return 0;
            for (int i = 0; i < want.Count; i++)
                if (keys[at + i].Id != CharKey(want[i], "hindi")?.Id) return 0;
            return want.Count;
        }
    }
}
