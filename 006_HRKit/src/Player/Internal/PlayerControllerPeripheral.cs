/*
 * Builds an array of every PlayerControllerPeripheralType value by parsing each enum name back to
 * its value; Enum.GetNames lists names in value order, so the array follows that order too.
 */
using System;

namespace HRKit.Player.Internal {

    public class PlayerControllerPeripheral {

        public static PlayerControllerPeripheralType[] AllPeripheralType() {
            var names = Enum.GetNames(typeof(PlayerControllerPeripheralType));
            var count = names.Length;
            var types = new PlayerControllerPeripheralType[count];
            for (int i = 0; i < count; i++) {
                types[i] = (PlayerControllerPeripheralType)Enum.Parse(typeof(PlayerControllerPeripheralType), names[i]);
            }
            return types;
        }
    } // PlayerControllerPeripheral
} // HRKit.Player.Internal
