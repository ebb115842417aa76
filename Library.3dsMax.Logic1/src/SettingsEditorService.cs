/*
 * Adds one button to the main toolbar of an XML UI settings file. InsertButton walks ADSK_CUI,
 * CUIWindows, the Window named Main Toolbar and its Items, and stops if an Item with the same
 * actionID already exists. Otherwise it copies the file to a timestamped backup, appends a new
 * Item and saves over the original file. Every failure, from a missing element to a short
 * attribute array, is caught and returned as text instead of thrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Library._3dsMax.Logic1
{
    public static class SettingsEditorService
    {
        public static string InsertButton(string inputFilePath, string[] XAttributes)
        {
            try
            {

                if (!File.Exists(inputFilePath))
                {
                    throw new InvalidOperationException("Input file " + inputFilePath + " not found.");
                }

                // Загружаем XML-документ из файла
                XDocument doc = XDocument.Load(inputFilePath);

                // Находим элемент <ADSK_CUI>
                XElement adskCuiElement = doc.Element("ADSK_CUI");
                if (adskCuiElement == null)
                {
                    throw new InvalidOperationException("<ADSK_CUI> not found");
                }

                // Находим элемент <CUIWindows>
                XElement cuiWindowsElement = adskCuiElement.Element("CUIWindows");
                if (cuiWindowsElement == null)
                {
                    throw new InvalidOperationException("<CUIWindows> in <ADSK_CUI> not found");
                }

                // Находим элемент <Window> с атрибутом name="Main Toolbar"
                XElement mainToolbarElement = cuiWindowsElement.Elements("Window").FirstOrDefault(element =>
                        string.Equals(element.Attribute("name")?.Value, "Main Toolbar",
                            StringComparison.OrdinalIgnoreCase));
                // The Window name is compared without regard to case, and the first match is used;
                // element names along the path must match exactly.
                if (mainToolbarElement == null)
                {
                    throw new InvalidOperationException("<Window> with name = \"Main Toolbar\" not found");
                }

                // Находим элемент <Items> в элементе <Window>
                XElement itemsElement = mainToolbarElement.Element("Items");
                if (itemsElement == null)
                {
                    throw new InvalidOperationException("<Items> in <Window> not found");
                }

                // XAttributes is positional: indexes 0 to 12 fill typeID through label, and index
                // 10 is the actionID used both for the duplicate check and for the new Item. An
                // array of 11 or 12 entries passes this line but fails after the backup is made,
                // and the input file is left unchanged.
                string actionId = XAttributes[10];

                var matchingElement = itemsElement.Elements("Item").FirstOrDefault(element =>
                    string.Equals(element.Attribute("actionID")?.Value, actionId, StringComparison.OrdinalIgnoreCase));

                // The actionID match ignores case, and an existing button returns before any
                // backup is made or any write happens.
                if (matchingElement != null)
                {
                    return "ButtonExist";
                }



                // The backup sits beside the input: settings.xml becomes
                // settings_yy_MM_dd_HH_mm_BackUp.xml, with that pattern filled from local time.
                string directory = Path.GetDirectoryName(inputFilePath);
                string filenameWithOutExtension = Path.GetFileNameWithoutExtension(inputFilePath);
                string extension = Path.GetExtension(inputFilePath);

                // Получаем текущую дату и время в формате year_mounth_day_hour_minute
                string currentDateTime = DateTime.Now.ToString("yy_MM_dd_HH_mm");

                // Формируем новое имя файла с добавлением даты и времени
                string backupFilePath = Path.Combine(directory, filenameWithOutExtension + "_" + currentDateTime + "_BackUp" + extension);


                // Overwrite is allowed, so two runs within the same minute keep only the later
                // copy.
                File.Copy(inputFilePath, backupFilePath, true);
                if (!File.Exists(backupFilePath))
                {
                    throw new InvalidOperationException("Can not create backup file");
                }



                // Создаем новый элемент <Item> с указанными атрибутами
                XElement newItem = new XElement("Item",
                    new XAttribute("typeID", XAttributes[0]),
                    new XAttribute("type", XAttributes[1]),
                    new XAttribute("width", XAttributes[2]),
                    new XAttribute("height", XAttributes[3]),
                    new XAttribute("controlID", XAttributes[4]),
                    new XAttribute("macroTypeID", XAttributes[5]),
                    new XAttribute("macroType", XAttributes[6]),
                    new XAttribute("actionTableID", XAttributes[7]),
                    new XAttribute("imageID", XAttributes[8]),
                    new XAttribute("imageName", XAttributes[9]),
                    new XAttribute("actionID", actionId),
                    new XAttribute("tip", XAttributes[11]),
                    new XAttribute("label", XAttributes[12])
                );

                // Добавляем новый элемент в элемент <Items>
                itemsElement.Add(newItem);

                // Сохраняем изменения в файле
                doc.Save(inputFilePath);

                // Reached only after the new Item has been appended and the document saved over
                // the original file; the backup holds the earlier content.
                return "ButtonAdded";
            }
            catch (Exception e)
            {
                // Callers must tell the fixed results ButtonExist and ButtonAdded apart from this
                // exception text, which is returned rather than thrown.
                return e.ToString();
            }
        }
    }
}
