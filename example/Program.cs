/*
 * Parses a length and an angle from text, shifts a stage position by them, checks whether a square
 * tile overlaps a smaller tile turned by 45 degrees, and prints a tile file name, writing each
 * result to the console.
 */
using System;
using Rendario.Applications.Perseus.Base.Interfaces;
using Rendario.Applications.Perseus.Base.Types;

namespace Rendario.Applications.Perseus.Base.Example
{
    class Program
    {
        static void Main()
        {
            Length? step;
            Angle? turn;
            // The second argument is the unit used when the text names none; both strings carry
            // their own unit, so it is not used here.
            Length.TryParse("250 um", Length.LengthUnit.Millimeters, out step);
            Angle.TryParse("30°", Angle.AngleUnit.Radians, out turn);
            // turn.Value throws if parsing failed, because turn is then null.
            Console.WriteLine("Parsed length: {0}, angle: {1} ({2:0.####} rad)", step, turn, turn.Value.Radians);

            var stage = new Position(Length.FromMillimeters(10), Length.FromMillimeters(5), r: Angle.FromDegrees(90));
            Console.WriteLine("Moved to: {0}", stage.Add(new Position(step, step, r: turn)));

            var tile = new FovRectangle(Length.Empty, Length.Empty, Length.FromMillimeters(2), Length.FromMillimeters(2));
            var neighbour = new FovRectangle(Length.FromMillimeters(2.1), Length.Empty, Length.FromMillimeters(1.2),
                Length.FromMillimeters(1.2), Angle.Empty, Angle.FromDegrees(45));
            Console.WriteLine("Tiles overlap: {0}", tile.IntersectsWith(neighbour));

            Console.WriteLine("Tile file: {0}", FilenameBuilder.GetTileFilename(0, 4, 2, 1, 0, "stitched", "tif"));
        }
    }
}
