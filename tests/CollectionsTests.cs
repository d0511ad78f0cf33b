/*
 * Checks that the name table and the item collections come back whole after a round trip through a
 * binary or text writer. It also checks how they treat letter case, duplicates and add or remove
 * events. Each test builds its collections in memory, reads the written data into a fresh object
 * and asserts on the result.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace XnaAnimationCreator.Tests
{
    public class CollectionsTests
    {
        [Fact]
        public void TraductorNameTableWrittenAndReadBackKeepsEveryPair()
        {
            TraductorClass t = new TraductorClass();
            t.Add("quieto");
            t.Add("caminando");
            // Adding "quieto" again is expected to keep its first number, so only ids 0 and 1
            // exist.
            t.Add("quieto");
            MemoryStream ms = new MemoryStream();
            t.WriteInfoInFileBinary(new BinaryWriter(ms));
            ms.Position = 0;
            TraductorClass leido = new TraductorClass();
            // These names give the reader ids 0 to 2 before the load, so Exists(2) being false
            // afterwards shows the load replaces the table instead of merging into it.
            leido.Add("viejo0");
            leido.Add("viejo1");
            leido.Add("viejo2");
            leido.ReadInfoFromFileBinary(new BinaryReader(ms));
            // An upper-case lookup is expected to find the lower-case name.
            Assert.Equal(0, leido.GetId("QUIETO"));
            Assert.Equal("caminando", leido.GetString(1));
            Assert.False(leido.Exists(2));
            // A name added after the load takes the next number.
            Assert.Equal(2, leido.Add("saltando"));
        }

        [Fact]
        public void InventoryItemsWrittenAndReadBackComeBackByName()
        {
            GalveviaCollection<InventoryItem> items = new GalveviaCollection<InventoryItem>();
            items.Add(new InventoryItem("llave", "nota", "paleta", "sprite", true, "hola"));
            items.Add(new InventoryItem("mapa", "", "paleta", "sprite2", false, ""));
            StringWriter w = new StringWriter();
            items.WriteInfoInFile(w, "ITEMS");
            GalveviaCollection<InventoryItem> leidos = new GalveviaCollection<InventoryItem>();
            leidos.ReadInfoFromFile(new StringReader(w.ToString()), "ITEMS");
            Assert.Equal(2, leidos.Count);
            // Sprite names are expected back upper-cased, and the indexer finds the item by any
            // case.
            Assert.True(leidos["MAPA"].NombreSprite == "SPRITE2" && !leidos["MAPA"].PlayerStartsWithItem);
            Assert.True(leidos.Exist("llave"));
        }

        [Fact]
        public void AStoredItemAddedAgainIsKeptOnceAndEveryAddAndRemoveIsAnnounced()
        {
            List<string> avisos = new List<string>();
            GalveviaCollection2<LineException> excepciones = new GalveviaCollection2<LineException>();
            excepciones.OnItemAdded += e => avisos.Add("+" + e.Name);
            excepciones.OnItemRemoved += e => avisos.Add("-" + e.Name);
            LineException cara = new LineException(idl.CARA);
            excepciones.Add(cara);
            // Adding the same instance twice must leave one entry and raise a single added event,
            // as the expected list below shows.
            excepciones.Add(cara);
            Assert.Equal(1, excepciones.Count);
            // Removal takes the name in lower case, though the events report it upper-cased.
            excepciones.Remove("cara");
            GalveviaCollection<InventoryItem> items = new GalveviaCollection<InventoryItem>();
            items.OnItemAdded += i => avisos.Add("+" + i.Name);
            items.OnItemRemoved += i => avisos.Add("-" + i.Name);
            InventoryItem llave = new InventoryItem("llave", "", "paleta", "sprite", true, "");
            items.Add(llave);
            items.Add(llave);
            Assert.Equal(1, items.Count);
            items.Remove("llave");
            Assert.Equal(new[] { "+CARA", "-CARA", "+LLAVE", "-LLAVE" }, avisos);
            Assert.Equal(0, excepciones.Count + items.Count);
        }

        [Fact]
        public void GetIdsFindsAFlagNameWhateverItsCaseAndRefusesAnUnknownOne()
        {
            // Surrounding spaces and lower case are expected to be ignored, while an unknown flag
            // name must throw.
            Assert.Equal(ids.STARTMENUSELECTOR, TraductorClass.GetIds(" startmenuselector "));
            Assert.ThrowsAny<System.Exception>(() => TraductorClass.GetIds("NOFLAG"));
        }
    }
}
