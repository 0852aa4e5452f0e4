/*
 * Turns one pad message into a two-axis value. The message is split on '|' into Direction parsers,
 * and Execute writes their combined result into PeripheralManager.directionValue. Each Direction
 * picks hex digits out of the command and scales them to -1..1 against its configured endpoints.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
public class PeripheralPadTarget : IPeripheralTarget
{
    public readonly string range;
    public readonly string execeteFormat;

    readonly Dictionary<PadDirection, Direction> directions;

    PeripheralManager peripheralManager;


    public PeripheralPadTarget(string range, string message)
    {
        this.peripheralManager = PlayerManager.Instance.peripheralManager;
        this.range = range;
        directions = new Dictionary<PadDirection, Direction>();
        // Both an H and a V part are needed, since GetDirectionValue looks up each one; a repeated
        // direction makes Dictionary.Add throw.
        var parameters = message.Split('|');
        foreach (var parameter in parameters)
        {
            Direction direction = new Direction(parameter);
            directions.Add(direction.padDirection, direction);
        }
    }
    private string m_handle;
    public string handle { get => m_handle; set => m_handle = value; }

    public void Execute(string command = "")
    {
        peripheralManager.directionValue.Value = GetDirectionValue(command);
    }

    Vector2 GetDirectionValue(string command)
    {
        return new Vector2
        {
            x = directions[PadDirection.Horizontal].AnalysisCommand(command),
            y = directions[PadDirection.Vertical].AnalysisCommand(command)
        };

    }

    enum PadDirection
    {
        Vertical,
        Horizontal,
    }

    class Direction
    {
        public PadDirection padDirection;
        private string OX1;
        private string OX2;
        private int OX1Int;
        private int OX2Int;
        private int miniInt;
        private int maxiInt;
        private bool reverse;
        private List<int> dataFormat;

        public Direction(string message)
        {
            var parameters = message.Split(';');
            // A first field that is neither V nor H leaves padDirection at its default, Vertical.
            if (parameters[0].ToUpper() == "V")
            {
                padDirection = PadDirection.Vertical;
            }
            else if (parameters[0].ToUpper() == "H")
            {
                padDirection = PadDirection.Horizontal;
            }
            dataFormat = new List<int>();
            // Each 'b' in the second field marks a character position to read from the command;
            // for example, "xxbb" gives positions 2 and 3.
            for (int i = 0; i < parameters[1].Length; i++)
            {
                if (parameters[1][i] == 'b')
                {
                    dataFormat.Add(i);
                }
            }
            OX1 = parameters[2];
            OX2 = parameters[3];
            OX1Int = FormatOx(OX1);
            OX2Int = FormatOx(OX2);
            maxiInt = Mathf.Max(OX1Int, OX2Int);
            miniInt = Mathf.Min(OX1Int, OX2Int);
            // reverse is set when the first endpoint is the larger one, which flips the sign of
            // the result.
            reverse = OX1Int - OX2Int > 0;
        }
        public float AnalysisCommand(string command)
        {
            string cmdHex = string.Empty;
            foreach (int cmdIndex in dataFormat)
            {
                cmdHex += command[cmdIndex];
            }
            int currentInt = Clamp(FormatOx(cmdHex));
            // Worked through with endpoints 00 and FF and positions 2 and 3: command "1A7F" yields
            // "7F" = 127, value 127/255 ≈ 0.498, result ≈ -0.004. FF gives 1 and 00 gives -1, and
            // readings outside the endpoints are clamped first.
            float value = (float)(currentInt - miniInt) / (maxiInt - miniInt);
            float result = (value - 0.5f) / 0.5f * (reverse ? -1 : 1);
            return result;
        }
        private int FormatOx(string ox)
        {
            return System.Convert.ToInt32(ox, 16);
        }
        private int Clamp(int value)
        {
            if (value > maxiInt)
            {
                return maxiInt;
            }
            if (value < miniInt)
            {
                return miniInt;
            }
            return value;
        }

    }
}
