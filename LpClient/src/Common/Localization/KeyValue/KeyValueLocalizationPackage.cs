/*
 * Loads and saves a key-value localization container as XLIFF. Each Read method replaces the
 * container with a new one, parses the document and turns every trans-unit into a LocalizationUnit
 * keyed by its id. Write merges the container into the file, adding or updating units and leaving
 * others in place. OverWrite first resets the file to an empty skeleton, so afterwards the file
 * holds only the container's units.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Common.Localization.KeyValue
{
    public class KeyValueLocalizationPackage
    {
        private LocalizationUnitContainer _package;

        public KeyValueLocalizationPackage()
        {
            Package = new LocalizationUnitContainer();
        }

        public LocalizationUnitContainer Package
        {
            get { return _package; }
            private set { _package = value; }
        }

        public void ReadFile(string fullPath)
        {
            // The new container is assigned before parsing, so if parsing throws, the package is
            // left empty rather than holding the previous data.
            _package = new LocalizationUnitContainer();
            var document = new XliffParser.XlfDocument(fullPath);
            Read(document);
        }

        public void ReadText(string text)
        {
            _package = new LocalizationUnitContainer();
            var document = XliffParser.XlfDocument.Parse(text);
            Read(document);
        }

        public void ReadBytes(byte[] bytes)
        {
            _package = new LocalizationUnitContainer();
            var document = XliffParser.XlfDocument.Parse(bytes);
            Read(document);
        }


        private void Read(XliffParser.XlfDocument doc)
        {
            // Single() throws unless the document has exactly one file element.
            var xlfFile = doc.Files.Single();
            var localizationUnits = new List<LocalizationUnit>();
            foreach (var item in xlfFile.TransUnits)
            {
                // Each unit's Id becomes Key, Source stays Source, and Target becomes Value.
                localizationUnits.Add(new LocalizationUnit
                {
                    Key = item.Id,
                    Source = item.Source,
                    Value = item.Target
                });
            }
            _package.Load(localizationUnits);
        }

        public void Write(string path)
        {
            // A missing file is seeded with a minimal XLIFF skeleton holding one empty English
            // file element, which the Single() call below needs.
            if (!File.Exists(path))
            {
                // File.Create returns an open stream, which is closed before WriteAllText writes
                // to the same path.
                var file = File.Create(path);
                file.Close();
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xliff version=\"1.0\">" +
                   "<file source-language=\"en\" datatype=\"plaintext\" original=\"messages\" >" +
                   "</file></xliff>");
            }

            var document = new XliffParser.XlfDocument(path);
            var xlfFile = document.Files.Single();
            foreach (var unit in Package.GetAll())
            {
                // Units whose key is already in the file are updated; units in the file but not in
                // the container are left as they are.
                xlfFile.AddOrUpdateTransUnit(unit.Key, unit.Source, unit.Value, XliffParser.XlfDialect.Standard);
            }
            document.Save();
        }

        public void OverWrite(string path)
        {
            if (!File.Exists(path))
            {
                var file = File.Create(path);
                file.Close();
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xliff version=\"1.0\">" +
                    "<file source-language=\"en\" datatype=\"plaintext\" original=\"messages\" >" +
                    "</file></xliff>");
            }
            else
            {
                // Existing content is replaced by the same skeleton, which discards every unit the
                // container does not hold.
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xliff version=\"1.0\">" +
                    "<file source-language=\"en\" datatype=\"plaintext\" original=\"messages\" >" +
                    "</file></xliff>");
            }
            var document = new XliffParser.XlfDocument(path);
            var xlfFile = document.Files.Single();
            foreach (var unit in Package.GetAll())
            {
                xlfFile.AddOrUpdateTransUnit(unit.Key, unit.Source, unit.Value, XliffParser.XlfDialect.Standard);
            }
            document.Save();
        }
    }
}
