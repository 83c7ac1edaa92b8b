/*
 * Turns one step of the line of play into a local offset and a z rotation for the new tile, using
 * twelve inspector-set Vector3 offsets. GetRelativePositionForNextTile picks one offset by
 * tile-type pair and direction, and private helpers mirror it: each field is stored in its
 * rightward or upward form, x is negated for a leftward result and y for a downward one, and z is
 * never changed. GetMatchingPips1DirectionForTile picks which way the pips1 end faces, and
 * GetTargetRotationByPips1 turns that direction into a rotation. The methods read only the
 * serialized fields and keep no other state, so call order does not matter.
 */
using UnityEngine;

namespace DominoStars.Core
{
    public class PositionGuide : MonoBehaviour
    {
        /// <summary>
        /// Every offset is entered once for the right or up case and flipped for the others, so
        /// tuning one field moves every placement built from it. Example: set to (1.2, 0.1, 0),
        /// RightToRight yields (1.2, 0.1, 0) and LeftToLeft yields (-1.2, 0.1, 0); y keeps its sign
        /// both ways.
        /// </summary>
        [SerializeField] private Vector3 singleToSingleHorizontally;
        /// <summary>
        /// Read for UpToUp as stored and for DownToDown with y negated; x is kept in both, so any x
        /// value shifts the line to the same side whichever way it grows.
        /// </summary>
        [SerializeField] private Vector3 singleToSingleVertically;
        /// <summary>
        /// Read for the four single-to-single turns that begin with Up or Down and stored for
        /// UpToRight, so a value of (1, 0.5, 0) becomes (-1, -0.5, 0) for DownToLeft.
        /// </summary>
        [SerializeField] private Vector3 singleToSingleVerticalToHorizontal;
        /// <summary>
        /// Read for the four single-to-single turns that begin with Left or Right and stored for
        /// RightToUp, so LeftToDown negates both x and y.
        /// </summary>
        [SerializeField] private Vector3 singleToSingleHorizontalToVertical;
        /// <summary>
        /// Read for the four single-to-double turns that begin with Left or Right, stored for
        /// RightToUp.
        /// </summary>
        [SerializeField] private Vector3 singleToDoubleVerticalToVertical;
        /// <summary>
        /// Read for single-to-double LeftToLeft and RightToRight; only x is mirrored, so its y and
        /// z apply unchanged to both.
        /// </summary>
        [SerializeField] private Vector3 singleToDoubleHorizontalToVertical;
        /// <summary>
        /// Read for single-to-double UpToUp as stored and for DownToDown with y negated.
        /// </summary>
        [SerializeField] private Vector3 singleToDoubleVerticalToHorizontal;
        /// <summary>
        /// Read for the four single-to-double turns that begin with Up or Down, stored for
        /// UpToRight.
        /// </summary>
        [SerializeField] private Vector3 singleToDoubleHorizontalToHorizontal;
        /// <summary>
        /// Read for double-to-single LeftToLeft and RightToRight, mirrored on x only.
        /// </summary>
        [SerializeField] private Vector3 doubleToSingleVerticalToHorizontal;
        /// <summary>
        /// Read for double-to-single UpToUp and DownToDown, mirrored on y only.
        /// </summary>
        [SerializeField] private Vector3 doubleToSingleHorizontalToVertical;
        /// <summary>
        /// Read for the four double-to-single turns that begin with Up or Down, stored for
        /// UpToRight.
        /// </summary>
        [SerializeField] private Vector3 doubleToSingleVerticalToVertical;
        /// <summary>
        /// Read for the four double-to-single turns that begin with Left or Right, stored for
        /// RightToUp.
        /// </summary>
        [SerializeField] private Vector3 doubleToSingleHorizontalToHorizontal;

        /// <summary>
        /// Returns the position of the next tile relative to the previous tile -- based on
        /// direction and type.
        /// </summary>
        public Vector3 GetRelativePositionForNextTile(TileToTileDirection tileToTileDirection,
            TileTypeToTileType typeToType)
        {
            // Stays zero if typeToType or the direction is not a listed enum value, so such a call
            // returns no offset from the previous tile instead of failing.
            var result = Vector3.zero;

            // In all 36 cases the x sign follows the Left or Right word of the direction and the y
            // sign its Up or Down word, while a straight move flips only its own axis. Example:
            // DownToLeft returns (-x, -y, z) of its offset for every tile-type pair, and
            // DownToDown returns (x, -y, z).
            switch (typeToType)
            {
                case TileTypeToTileType.SingleToSingle:
                    // Straight moves use the plain horizontal or vertical offset; turns from Left
                    // or Right use the horizontal-to-vertical offset and turns from Up or Down the
                    // vertical-to-horizontal one.
                    switch (tileToTileDirection)
                    {
                        case TileToTileDirection.LeftToLeft:
                            result = GetPositionForSingleToSingleHorizontally(false);
                            break;
                        case TileToTileDirection.LeftToUp:
                            result = GetPositionForSingleToSingleHorizontalToVertical(false, true);
                            break;
                        case TileToTileDirection.LeftToDown:
                            result = GetPositionForSingleToSingleHorizontalToVertical(false, false);
                            break;
                        case TileToTileDirection.RightToRight:
                            result = GetPositionForSingleToSingleHorizontally(true);
                            break;
                        case TileToTileDirection.RightToUp:
                            result = GetPositionForSingleToSingleHorizontalToVertical(true, true);
                            break;
                        case TileToTileDirection.RightToDown:
                            result = GetPositionForSingleToSingleHorizontalToVertical(true, false);
                            break;
                        case TileToTileDirection.UpToUp:
                            result = GetPositionForSingleToSingleVertically(true);
                            break;
                        case TileToTileDirection.UpToLeft:
                            result = GetPositionForSingleToSingleVerticalToHorizontal(true, false);
                            break;
                        case TileToTileDirection.UpToRight:
                            result = GetPositionForSingleToSingleVerticalToHorizontal(true, true);
                            break;
                        case TileToTileDirection.DownToDown:
                            result = GetPositionForSingleToSingleVertically(false);
                            break;
                        case TileToTileDirection.DownToLeft:
                            result = GetPositionForSingleToSingleVerticalToHorizontal(false, false);
                            break;
                        case TileToTileDirection.DownToRight:
                            result = GetPositionForSingleToSingleVerticalToHorizontal(false, true);
                            break;
                    }

                    break;
                // The first type names the new tile: here a single follows a double that stands
                // across the line, so the straight moves use the horizontal-to-vertical or
                // vertical-to-horizontal offsets while the turns use the same-orientation ones; the
                // pairing is the reverse of single to single.
                case TileTypeToTileType.SingleToDouble:
                    // The vertical-to-vertical and horizontal-to-horizontal helpers called here
                    // take (up, right), so the Up or Down word is passed first even for LeftToUp,
                    // whose call is (true, false).
                    switch (tileToTileDirection)
                    {
                        case TileToTileDirection.LeftToLeft:
                            result = GetPositionForSingleToDoubleHorizontalToVertical(false);
                            break;
                        case TileToTileDirection.LeftToUp:
                            result = GetPositionForSingleToDoubleVerticalToVertical(true, false);
                            break;
                        case TileToTileDirection.LeftToDown:
                            result = GetPositionForSingleToDoubleVerticalToVertical(false, false);
                            break;
                        case TileToTileDirection.RightToRight:
                            result = GetPositionForSingleToDoubleHorizontalToVertical(true);
                            break;
                        case TileToTileDirection.RightToUp:
                            result = GetPositionForSingleToDoubleVerticalToVertical(true, true);
                            break;
                        case TileToTileDirection.RightToDown:
                            result = GetPositionForSingleToDoubleVerticalToVertical(false, true);
                            break;
                        case TileToTileDirection.UpToUp:
                            result = GetPositionForSingleToDoubleVerticalToHorizontal(true);
                            break;
                        case TileToTileDirection.UpToLeft:
                            result = GetPositionForSingleToDoubleHorizontalToHorizontal(true, false);
                            break;
                        case TileToTileDirection.UpToRight:
                            result = GetPositionForSingleToDoubleHorizontalToHorizontal(true, true);
                            break;
                        case TileToTileDirection.DownToDown:
                            result = GetPositionForSingleToDoubleVerticalToHorizontal(false);
                            break;
                        case TileToTileDirection.DownToLeft:
                            result = GetPositionForSingleToDoubleHorizontalToHorizontal(false, false);
                            break;
                        case TileToTileDirection.DownToRight:
                            result = GetPositionForSingleToDoubleHorizontalToHorizontal(false, true);
                            break;
                    }

                    break;
                // A double following a single stands across the line, so straight moves use
                // vertical-to-horizontal or horizontal-to-vertical and turns use the
                // same-orientation offsets.
                case TileTypeToTileType.DoubleToSingle:
                    // Turns take the reverse fields of single to double: turns starting Left or
                    // Right use the horizontal-to-horizontal offset and those starting Up or Down
                    // the vertical-to-vertical one, each stored for its Right and Up form.
                    switch (tileToTileDirection)
                    {
                        case TileToTileDirection.LeftToLeft:
                            result = GetPositionForDoubleToSingleVerticalToHorizontal(false);
                            break;
                        case TileToTileDirection.LeftToUp:
                            result = GetPositionForDoubleToSingleHorizontalToHorizontal(true, false);
                            break;
                        case TileToTileDirection.LeftToDown:
                            result = GetPositionForDoubleToSingleHorizontalToHorizontal(false, false);
                            break;
                        case TileToTileDirection.RightToRight:
                            result = GetPositionForDoubleToSingleVerticalToHorizontal(true);
                            break;
                        case TileToTileDirection.RightToUp:
                            result = GetPositionForDoubleToSingleHorizontalToHorizontal(true, true);
                            break;
                        case TileToTileDirection.RightToDown:
                            result = GetPositionForDoubleToSingleHorizontalToHorizontal(false, true);
                            break;
                        case TileToTileDirection.UpToUp:
                            result = GetPositionForDoubleToSingleHorizontalToVertical(true);
                            break;
                        case TileToTileDirection.UpToLeft:
                            result = GetPositionForDoubleToSingleVerticalToVertical(true, false);
                            break;
                        case TileToTileDirection.UpToRight:
                            result = GetPositionForDoubleToSingleVerticalToVertical(true, true);
                            break;
                        case TileToTileDirection.DownToDown:
                            result = GetPositionForDoubleToSingleHorizontalToVertical(false);
                            break;
                        case TileToTileDirection.DownToLeft:
                            result = GetPositionForDoubleToSingleVerticalToVertical(false, false);
                            break;
                        case TileToTileDirection.DownToRight:
                            result = GetPositionForDoubleToSingleVerticalToVertical(false, true);
                            break;
                    }

                    break;
            }

            // Only the offset is returned; nothing here adds the previous tile's position to it.
            return result;
        }

        private Vector3 GetPositionForSingleToSingleHorizontally(bool right)
        {
            if (right)
            {
                // Vector3 is a struct, so the caller gets a copy and cannot alter the serialized
                // field through the result.
                return singleToSingleHorizontally;
            }
            else
            {
                // Only x is negated; y and z are copied, so a leftward step mirrors the rightward
                // one across the vertical axis.
                return new Vector3(-singleToSingleHorizontally.x, singleToSingleHorizontally.y,
                    singleToSingleHorizontally.z);
            }
        }

        private Vector3 GetPositionForSingleToSingleVertically(bool up)
        {
            if (up)
            {
                return singleToSingleVertically;
            }
            else
            {
                // Only y is negated for a downward step; x and z keep their stored values.
                return new Vector3(singleToSingleVertically.x, -singleToSingleVertically.y,
                    singleToSingleVertically.z);
            }
        }

        /// <summary>
        /// Takes (up, right): up sets the y sign and right the x sign. With a stored (1, 0.5, 0),
        /// up=false and right=true give (1, -0.5, 0).
        /// </summary>
        private Vector3 GetPositionForSingleToSingleVerticalToHorizontal(bool up, bool right)
        {
            if (up)
            {
                if (right)
                {
                    return singleToSingleVerticalToHorizontal;
                }
                else
                {
                    return new Vector3(-singleToSingleVerticalToHorizontal.x, singleToSingleVerticalToHorizontal.y,
                        singleToSingleVerticalToHorizontal.z);
                }
            }
            else
            {
                if (right)
                {
                    return new Vector3(singleToSingleVerticalToHorizontal.x, -singleToSingleVerticalToHorizontal.y,
                        singleToSingleVerticalToHorizontal.z);
                }
                else
                {
                    return new Vector3(-singleToSingleVerticalToHorizontal.x, -singleToSingleVerticalToHorizontal.y,
                        singleToSingleVerticalToHorizontal.z);
                }
            }
        }

        /// <summary>
        /// Takes (right, up), the reverse order of the vertical-to-horizontal helper. A LeftToUp
        /// call written in that other order, as (true, false), would return (x, -y, z) instead of
        /// (-x, y, z); only the calls with equal arguments are unaffected by the order.
        /// </summary>
        private Vector3 GetPositionForSingleToSingleHorizontalToVertical(bool right, bool up)
        {
            if (right)
            {
                if (up)
                {
                    return singleToSingleHorizontalToVertical;
                }
                else
                {
                    return new Vector3(singleToSingleHorizontalToVertical.x, -singleToSingleHorizontalToVertical.y,
                        singleToSingleHorizontalToVertical.z);
                }
            }
            else
            {
                if (up)
                {
                    return new Vector3(-singleToSingleHorizontalToVertical.x, singleToSingleHorizontalToVertical.y,
                        singleToSingleHorizontalToVertical.z);
                }
                else
                {
                    return new Vector3(-singleToSingleHorizontalToVertical.x, -singleToSingleHorizontalToVertical.y,
                        singleToSingleHorizontalToVertical.z);
                }
            }
        }

        /// <summary>
        /// Takes (up, right) but tests right first; each flag negates its own axis, so the branch
        /// order does not change the result. up=false and right=false give (-x, -y, z).
        /// </summary>
        private Vector3 GetPositionForSingleToDoubleVerticalToVertical(bool up, bool right)
        {
            if (right)
            {
                if (up)
                {
                    return singleToDoubleVerticalToVertical;
                }
                else
                {
                    return new Vector3(singleToDoubleVerticalToVertical.x, -singleToDoubleVerticalToVertical.y,
                        singleToDoubleVerticalToVertical.z);
                }
            }
            else
            {
                if (up)
                {
                    return new Vector3(-singleToDoubleVerticalToVertical.x, singleToDoubleVerticalToVertical.y,
                        singleToDoubleVerticalToVertical.z);
                }
                else
                {
                    return new Vector3(-singleToDoubleVerticalToVertical.x, -singleToDoubleVerticalToVertical.y,
                        singleToDoubleVerticalToVertical.z);
                }
            }
        }

        /// <summary>
        /// Same (up, right) order and sign rule as the vertical-to-vertical helper, applied to
        /// singleToDoubleHorizontalToHorizontal; called only for single-to-double turns that begin
        /// with Up or Down.
        /// </summary>
        private Vector3 GetPositionForSingleToDoubleHorizontalToHorizontal(bool up, bool right)
        {
            if (right)
            {
                if (up)
                {
                    return singleToDoubleHorizontalToHorizontal;
                }
                else
                {
                    return new Vector3(singleToDoubleHorizontalToHorizontal.x, -singleToDoubleHorizontalToHorizontal.y,
                        singleToDoubleHorizontalToHorizontal.z);
                }
            }
            else
            {
                if (up)
                {
                    return new Vector3(-singleToDoubleHorizontalToHorizontal.x, singleToDoubleHorizontalToHorizontal.y,
                        singleToDoubleHorizontalToHorizontal.z);
                }
                else
                {
                    return new Vector3(-singleToDoubleHorizontalToHorizontal.x, -singleToDoubleHorizontalToHorizontal.y,
                        singleToDoubleHorizontalToHorizontal.z);
                }
            }
        }

        /// <summary>
        /// Mirrors on x only, for the two horizontal straight moves of single to double.
        /// </summary>
        private Vector3 GetPositionForSingleToDoubleHorizontalToVertical(bool right)
        {
            if (right)
            {
                return singleToDoubleHorizontalToVertical;
            }
            else
            {
                return new Vector3(-singleToDoubleHorizontalToVertical.x, singleToDoubleHorizontalToVertical.y,
                    singleToDoubleHorizontalToVertical.z);
            }
        }

        /// <summary>
        /// Mirrors on y only, for the two vertical straight moves of single to double.
        /// </summary>
        private Vector3 GetPositionForSingleToDoubleVerticalToHorizontal(bool up)
        {
            if (up)
            {
                return singleToDoubleVerticalToHorizontal;
            }
            else
            {
                return new Vector3(singleToDoubleVerticalToHorizontal.x, -singleToDoubleVerticalToHorizontal.y,
                    singleToDoubleVerticalToHorizontal.z);
            }
        }

        /// <summary>
        /// Mirrors on x only, for the two horizontal straight moves of double to single.
        /// </summary>
        private Vector3 GetPositionForDoubleToSingleVerticalToHorizontal(bool right)
        {
            if (right)
            {
                return doubleToSingleVerticalToHorizontal;
            }
            else
            {
                return new Vector3(-doubleToSingleVerticalToHorizontal.x, doubleToSingleVerticalToHorizontal.y,
                    doubleToSingleVerticalToHorizontal.z);
            }
        }

        /// <summary>
        /// Mirrors on y only, for UpToUp and DownToDown of double to single.
        /// </summary>
        private Vector3 GetPositionForDoubleToSingleHorizontalToVertical(bool up)
        {
            if (up)
            {
                return doubleToSingleHorizontalToVertical;
            }
            else
            {
                return new Vector3(doubleToSingleHorizontalToVertical.x, -doubleToSingleHorizontalToVertical.y,
                    doubleToSingleHorizontalToVertical.z);
            }
        }

        /// <summary>
        /// Takes (up, right) and is called for double-to-single turns that begin with Left or
        /// Right; LeftToDown passes (false, false) and yields (-x, -y, z).
        /// </summary>
        private Vector3 GetPositionForDoubleToSingleHorizontalToHorizontal(bool up, bool right)
        {
            if (right)
            {
                if (up)
                {
                    return doubleToSingleHorizontalToHorizontal;
                }
                else
                {
                    return new Vector3(doubleToSingleHorizontalToHorizontal.x, -doubleToSingleHorizontalToHorizontal.y,
                        doubleToSingleHorizontalToHorizontal.z);
                }
            }
            else
            {
                if (up)
                {
                    return new Vector3(-doubleToSingleHorizontalToHorizontal.x, doubleToSingleHorizontalToHorizontal.y,
                        doubleToSingleHorizontalToHorizontal.z);
                }
                else
                {
                    return new Vector3(-doubleToSingleHorizontalToHorizontal.x, -doubleToSingleHorizontalToHorizontal.y,
                        doubleToSingleHorizontalToHorizontal.z);
                }
            }
        }

        /// <summary>
        /// Takes (up, right) and is called for double-to-single turns that begin with Up or Down;
        /// UpToLeft passes (true, false) and yields (-x, y, z).
        /// </summary>
        private Vector3 GetPositionForDoubleToSingleVerticalToVertical(bool up, bool right)
        {
            if (right)
            {
                if (up)
                {
                    return doubleToSingleVerticalToVertical;
                }
                else
                {
                    return new Vector3(doubleToSingleVerticalToVertical.x, -doubleToSingleVerticalToVertical.y,
                        doubleToSingleVerticalToVertical.z);
                }
            }
            else
            {
                if (up)
                {
                    return new Vector3(-doubleToSingleVerticalToVertical.x, doubleToSingleVerticalToVertical.y,
                        doubleToSingleVerticalToVertical.z);
                }
                else
                {
                    return new Vector3(-doubleToSingleVerticalToVertical.x, -doubleToSingleVerticalToVertical.y,
                        doubleToSingleVerticalToVertical.z);
                }
            }
        }

        /// <summary>
        /// For single to single and single to double the result depends only on the second word of
        /// the direction: a matching pips1 end points opposite that word and a non-matching one
        /// points along it. Example: LeftToUp gives Down when isPips1Matching is true and Up when
        /// false; DownToRight gives Left or Right.
        /// </summary>
        public DominoPipsDirection GetMatchingPips1DirectionForTile(TileToTileDirection tileToTileDirection,
            TileTypeToTileType typeToType, bool isPips1Matching)
        {
            // Up is returned for any type pair or direction not listed below.
            var result = DominoPipsDirection.Up;

            switch (typeToType)
            {
                case TileTypeToTileType.SingleToSingle:
                    switch (tileToTileDirection)
                    {
                        case TileToTileDirection.LeftToLeft:
                            // On a straight leftward move the previous tile lies to the right, so
                            // a matching pips1 faces Right, toward it, and a non-matching one
                            // faces the open end.
                            result = isPips1Matching ? DominoPipsDirection.Right : DominoPipsDirection.Left;
                            break;
                        case TileToTileDirection.LeftToUp:
                            result = isPips1Matching ? DominoPipsDirection.Down : DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.LeftToDown:
                            result = isPips1Matching ? DominoPipsDirection.Up : DominoPipsDirection.Down;
                            break;
                        case TileToTileDirection.RightToRight:
                            result = isPips1Matching ? DominoPipsDirection.Left : DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.RightToUp:
                            result = isPips1Matching ? DominoPipsDirection.Down : DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.RightToDown:
                            result = isPips1Matching ? DominoPipsDirection.Up : DominoPipsDirection.Down;
                            break;
                        case TileToTileDirection.UpToUp:
                            result = isPips1Matching ? DominoPipsDirection.Down : DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.UpToLeft:
                            result = isPips1Matching ? DominoPipsDirection.Right : DominoPipsDirection.Left;
                            break;
                        case TileToTileDirection.UpToRight:
                            result = isPips1Matching ? DominoPipsDirection.Left : DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.DownToDown:
                            result = isPips1Matching ? DominoPipsDirection.Up : DominoPipsDirection.Down;
                            break;
                        case TileToTileDirection.DownToLeft:
                            result = isPips1Matching ? DominoPipsDirection.Right : DominoPipsDirection.Left;
                            break;
                        case TileToTileDirection.DownToRight:
                            result = isPips1Matching ? DominoPipsDirection.Left : DominoPipsDirection.Right;
                            break;
                    }

                    break;
                // This table equals the single-to-single one case for case; editing one does not
                // change the other.
                case TileTypeToTileType.SingleToDouble:
                    switch (tileToTileDirection)
                    {
                        case TileToTileDirection.LeftToLeft:
                            result = isPips1Matching ? DominoPipsDirection.Right : DominoPipsDirection.Left;
                            break;
                        case TileToTileDirection.LeftToUp:
                            result = isPips1Matching ? DominoPipsDirection.Down : DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.LeftToDown:
                            result = isPips1Matching ? DominoPipsDirection.Up : DominoPipsDirection.Down;
                            break;
                        case TileToTileDirection.RightToRight:
                            result = isPips1Matching ? DominoPipsDirection.Left : DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.RightToUp:
                            result = isPips1Matching ? DominoPipsDirection.Down : DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.RightToDown:
                            result = isPips1Matching ? DominoPipsDirection.Up : DominoPipsDirection.Down;
                            break;
                        case TileToTileDirection.UpToUp:
                            result = isPips1Matching ? DominoPipsDirection.Down : DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.UpToLeft:
                            result = isPips1Matching ? DominoPipsDirection.Right : DominoPipsDirection.Left;
                            break;
                        case TileToTileDirection.UpToRight:
                            result = isPips1Matching ? DominoPipsDirection.Left : DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.DownToDown:
                            result = isPips1Matching ? DominoPipsDirection.Up : DominoPipsDirection.Down;
                            break;
                        case TileToTileDirection.DownToLeft:
                            result = isPips1Matching ? DominoPipsDirection.Right : DominoPipsDirection.Left;
                            break;
                        case TileToTileDirection.DownToRight:
                            result = isPips1Matching ? DominoPipsDirection.Left : DominoPipsDirection.Right;
                            break;
                    }

                    break;
                case TileTypeToTileType.DoubleToSingle:
                    // isPips1Matching is not read here: moves ending in Left or Right give Up and
                    // moves ending in Up or Down give Right, so GetTargetRotationByPips1 turns the
                    // new tile by 0 or -90 degrees.
                    switch (tileToTileDirection)
                    {
                        case TileToTileDirection.LeftToLeft:
                            result = DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.LeftToUp:
                            result = DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.LeftToDown:
                            result = DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.RightToRight:
                            result = DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.RightToUp:
                            result = DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.RightToDown:
                            result = DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.UpToUp:
                            result = DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.UpToLeft:
                            result = DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.UpToRight:
                            result = DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.DownToDown:
                            result = DominoPipsDirection.Right;
                            break;
                        case TileToTileDirection.DownToLeft:
                            result = DominoPipsDirection.Up;
                            break;
                        case TileToTileDirection.DownToRight:
                            result = DominoPipsDirection.Up;
                            break;
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Rotates only about z, so the tile turns within the x-y plane its offsets move in. Left
        /// is +90 and Right -90, a quarter turn each way from Up, and Down at -180 is the same
        /// orientation as +180.
        /// </summary>
        public Quaternion GetTargetRotationByPips1(DominoPipsDirection pipsDirection)
        {
            // Identity, the same rotation as Up, is kept for any value not listed.
            var result = Quaternion.identity;

            switch (pipsDirection)
            {
                case DominoPipsDirection.Up:
                    // Zero rotation is the pose in which pips1 faces Up; the other three values
                    // are measured from it.
                    result = Quaternion.Euler(0, 0, 0);
                    break;
                case DominoPipsDirection.Down:
                    result = Quaternion.Euler(0, 0, -180);
                    break;
                case DominoPipsDirection.Left:
                    result = Quaternion.Euler(0, 0, 90);
                    break;
                case DominoPipsDirection.Right:
                    result = Quaternion.Euler(0, 0, -90);
                    break;
            }

            return result;
        }
    }
}
