/*
 * Describes a package's name, type, player version and peripheral types; ToString writes them as
 * four newline-ended lines.
 */
using HRKit.Player.Internal;

namespace HRKit.Tools.Build {
    public class PackageComment {
        public string packageName;
        public string packageType;
        public string playerVersion;
        public HRKit.Player.Internal.PlayerControllerPeripheralType[] peripheralType;

        public PackageComment() {
            packageName = "package_default_name";
            // packageType and playerVersion stay null, which concatenation prints as empty; the
            // empty array lets ToString loop without a null check.
            peripheralType = new PlayerControllerPeripheralType[0];
        }

        public override string ToString() {
            var peripherals = "";
            foreach (var item in peripheralType) {
                // NONE entries are dropped and each kept name ends in "|", so entries NONE, A, B
                // give "A|B|".
                if (item != PlayerControllerPeripheralType.NONE) {
                    peripherals += item.ToString() + "|";
                }
            }

            var res = "";
            res += packageName + "\n";
            res += packageType + "\n";
            res += playerVersion + "\n";
            res += peripherals + "\n";
            return res;
        }
    }
} // HRKit.Tools.Build
