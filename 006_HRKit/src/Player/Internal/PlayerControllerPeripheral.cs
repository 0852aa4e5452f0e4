using System;

namespace HRKit.Player.Internal {

    public class PlayerControllerPeripheral {

        public static PlayerControllerPeripheralType[] AllPeripheralType() {
            var allStrings = Enum.GetNames(typeof(PlayerControllerPeripheralType));
            var lenth = allStrings.Length;
            var array = new PlayerControllerPeripheralType[lenth];
            for (int i = 0; i < lenth; i++) {
                array[i] = (PlayerControllerPeripheralType)Enum.Parse(typeof(PlayerControllerPeripheralType), allStrings[i]);
            }
            return array;
        }
    } // PlayerControllerPeripheral
} // HRKit.Player.Internal
