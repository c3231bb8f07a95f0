namespace EvviRex.Autogen
{
    /// <summary>
    /// A tile-wide value in the text form of a tile: one line of its own, which AddObject applies
    /// to the tile instead of adding it to the objects.
    /// </summary>
    public abstract class AGNTileSetting : AGNObject
    {
        private string[] words;

        public override AGNObject Parse(string[] words)
        {
            // Read into a spare tile so that bad values are reported by the line that holds them.
            Read(new Fields(words, Values(new AGNTile()).Length, false), new AGNTile());
            this.words = words;
            return this;
        }

        internal void Apply(AGNTile tile)
        {
            Read(new Fields(words, words.Length - 1, false), tile);
        }

        /// <summary>
        /// The text line of the tile's value.
        /// </summary>
        internal string LineOf(AGNTile tile)
        {
            return Line(Values(tile));
        }

        protected abstract void Read(Fields fields, AGNTile tile);

        protected abstract object[] Values(AGNTile tile);
    }

    /// <summary>
    /// The texture of the generic buildings, a base name without extension.
    /// </summary>
    public class AGNGenericBuildingTexture : AGNTileSetting
    {
        protected override void Read(Fields fields, AGNTile tile)
        {
            tile.GenericBuildingTexture = fields.NextWord();
        }

        protected override object[] Values(AGNTile tile)
        {
            return new object[] { tile.GenericBuildingTexture };
        }
    }

    /// <summary>
    /// The texture of the row houses, a base name without extension.
    /// </summary>
    public class AGNRowHouseTexture : AGNTileSetting
    {
        protected override void Read(Fields fields, AGNTile tile)
        {
            tile.RowHouseTexture = fields.NextWord();
        }

        protected override object[] Values(AGNTile tile)
        {
            return new object[] { tile.RowHouseTexture };
        }
    }

    /// <summary>
    /// The shares (0..1) of the generic buildings with 1-2, 3-5, 6-8 and 9-12 floors.
    /// </summary>
    public class AGNBuildingHeight : AGNTileSetting
    {
        protected override void Read(Fields fields, AGNTile tile)
        {
            tile.Percentage12Floor = fields.NextNumber();
            tile.Percentage35Floor = fields.NextNumber();
            tile.Percentage68Floor = fields.NextNumber();
            tile.Percentage912Floor = fields.NextNumber();
        }

        protected override object[] Values(AGNTile tile)
        {
            return new object[] { tile.Percentage12Floor, tile.Percentage35Floor, tile.Percentage68Floor, tile.Percentage912Floor };
        }
    }

    /// <summary>
    /// The two vegetation classes of an FS2004 tile.
    /// </summary>
    public class AGNVegetationClasses : AGNTileSetting
    {
        protected override void Read(Fields fields, AGNTile tile)
        {
            tile.VegetationClass1 = fields.NextInteger();
            tile.VegetationClass2 = fields.NextInteger();
        }

        protected override object[] Values(AGNTile tile)
        {
            return new object[] { tile.VegetationClass1, tile.VegetationClass2 };
        }
    }

    /// <summary>
    /// The share of vegetation class 1 and the maximum vegetation density (0..1) of an FS2004 tile.
    /// </summary>
    public class AGNVegetationDensity : AGNTileSetting
    {
        protected override void Read(Fields fields, AGNTile tile)
        {
            tile.PercentageVegetationClass1 = fields.NextNumber();
            tile.MaximumVegetationDensity = fields.NextNumber();
        }

        protected override object[] Values(AGNTile tile)
        {
            return new object[] { tile.PercentageVegetationClass1, tile.MaximumVegetationDensity };
        }
    }

    /// <summary>
    /// The minimum and maximum heights of vegetation class 1, then of class 2, of an FS2004 tile.
    /// </summary>
    public class AGNVegetationHeights : AGNTileSetting
    {
        protected override void Read(Fields fields, AGNTile tile)
        {
            tile.VegetationClass1MinHeight = fields.NextNumber();
            tile.VegetationClass1MaxHeight = fields.NextNumber();
            tile.VegetationClass2MinHeight = fields.NextNumber();
            tile.VegetationClass2MaxHeight = fields.NextNumber();
        }

        protected override object[] Values(AGNTile tile)
        {
            return new object[] { tile.VegetationClass1MinHeight, tile.VegetationClass1MaxHeight, tile.VegetationClass2MinHeight, tile.VegetationClass2MaxHeight };
        }
    }
}
