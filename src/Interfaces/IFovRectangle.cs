using Rendario.Applications.Perseus.Base.Types;
using System;

namespace Rendario.Applications.Perseus.Base.Interfaces {

    /// <summary>
    /// Contract for a field-of-view rectangle; Contains tests points against it and Inflate grows
    /// it about its centre, so Location and the edge values are expected to change together.
    /// </summary>
    public interface IFovRectangle {

        Position Location { get; }
        Length Width { get; }
        Length Height { get; }
        Length Left { get; }
        Length Right { get; }
        Length Top { get; }
        Length Bottom { get; }
        /// <summary>
        /// Angle and RotationAngle are separate members; nothing here defines how they relate.
        /// </summary>
        Angle Angle { get; }
        Angle RotationAngle { get; }

        /// <summary>
        /// Determines if a point is within the FieldOfView Rectangle
        /// </summary>
        /// <param name="point">The point for which to check.</param>
        /// <returns><c>true</c> if the point falls within the field of view; otherwise, <c>false</c>.</returns>
        Boolean Contains(Tuple<Length, Length> point);

        /// <summary>
        /// Increases the width and height around the center of the FOV rectangle.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        void Inflate(Length width, Length height);
    }
}
