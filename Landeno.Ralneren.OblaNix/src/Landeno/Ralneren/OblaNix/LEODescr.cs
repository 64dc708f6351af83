using System;
using OblaNix.Abstract.LEO;
using OblaNix.Abstract.System;
using OblaNix.Impl;
using OblaNix.Impl.LEO;
using OblaNix.Impl.MathTypes;

namespace Landeno.Ralneren.OblaNix
{

    /// <summary>
    /// Wrapper-Klasse für das <see cref="ILightEmittingObject" />-Objekt.
    /// </summary>
    public class LEODescr : ILEODescr
    {


        /// <summary>
        /// This is the shared LEO object, not a copy; changes made through this wrapper act on the
        /// LEO in the model's list.
        /// </summary>
        internal readonly ILightEmittingObject Leo;

        public LEODescr()
        {
            // A LEO made this way has no parent, so Parent gives null or fails, depending on how
            // the cast treats a null parent.
            Leo = new LightEmittingObject();
        }

        private LEODescr(ILightEmittingObject leo)
        {
            Leo = leo;
        }

        public static implicit operator LEODescr(LightEmittingObject leo)
        {
            // Each conversion wraps the same LEO in a new LEODescr; removal compares the inner
            // Leo, not the wrapper.
            return new LEODescr(leo);
        }



        /// <summary>
        /// Referenzobjekt auf das übergeordnete <see cref="TALSALIODescr" />
        /// </summary>
        public object Parent => (TALSALIODescr) (TalsalioDescr) ((LightEmittingObject) Leo).Parent;

        /// <summary>
        /// Position der Leuchtdichtefläche
        /// </summary>
        public object Position
        {
            get
            {
                return new object[]
                {
                    Leo.Transformation.Position.X,
                    Leo.Transformation.Position.Y,
                    Leo.Transformation.Position.Z
                };
            }
            // An array that is not object[] becomes null before it reaches Vector3D.
            set { Leo.Transformation.Position = new Vector3D(value as object[]); }
        }

        /// <summary>
        /// Rotation der Leuchtdichtefläche
        /// </summary>
        public object Rotation
        {
            get
            {
                return new object[]
                {
                    Leo.Transformation.Rotation.X,
                    Leo.Transformation.Rotation.Y,
                    Leo.Transformation.Rotation.Z
                };
            }
            set
            {
                Leo.Transformation.Rotation = new Vector3D(value as object[]);
            }
        }

        /// <summary>
        /// Größe der Leuchtdichtefläche
        /// </summary>
        public object Size
        {
            get
            {
                return new object[]
                {
                    Leo.Transformation.Size.X,
                    Leo.Transformation.Size.Y,
                    Leo.Transformation.Size.Z
                };
            }
            set { Leo.Transformation.Size = new Vector3D(value as object[]); }
        }

        /// <summary>
        /// 1 Ausdehnung in einer Richtung
        /// 2 Ausdehnungen in 2 Richtungen
        /// </summary>
        public int Shape2D
        {
            get { return (int) Leo.Shape2D; }
            // The int is cast to the enum without a check, so values outside 1 and 2 are stored
            // unchanged.
            set { Leo.Shape2D = (global::OblaNix.Abstract.Enums.Shape2D) value; }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return Leo.Name; }
            set { Leo.Name = value; }
        }

        /// <summary>
        /// Zeigt an, ob die Meshes/Polygone im TALSALIO (falls mit Meshes gearbeitet wird) oder im LEO skaliert werden sollen.
        /// WICHTIG: In den jeweils anderen Bereich wird das Bild dann angepasst.
        /// </summary>
        public bool UseRotation
        {
            get { return Leo.UseRotationInTALSALIO; }
            set { Leo.UseRotationInTALSALIO = value; }
        }


        /// <summary>
        /// Stellt dar, ob das Talsalio-File rotierbar ist oder nicht.<br />
        /// <c>true</c> wenn das Talsalio rotierbar ist, <c>false</c> wenn nicht.
        /// </summary>
        public bool HasRotation
        {
            get
            {
                // Any component larger in magnitude than double.Epsilon counts as a rotation.
                // Example: (0, 0, 1e-300) gives true, and only an exact zero on all axes gives
                // false.
                return Math.Abs(Leo.Transformation.Rotation.X) > double.Epsilon ||
                       Math.Abs(Leo.Transformation.Rotation.Y) > double.Epsilon ||
                       Math.Abs(Leo.Transformation.Rotation.Z) > double.Epsilon;
            }
        }
    }
}
