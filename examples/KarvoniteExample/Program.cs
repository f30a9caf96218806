// Stores a few objects in an object library, reads them back, removes one and compacts the file.
//
// Usage: KarvoniteExample.exe   (works in a new folder under the system temp folder, deleted at the end)

namespace KarvoniteExample
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MP.Karvonite;

    public class Author
    {
        public string Name;
        public List<Book> Books = new List<Book>();
    }

    public class Book
    {
        public string Title;
        public Author Author;
        public int Year { get; set; }
    }

    internal static class Program
    {
        private static void Main()
        {
            string t_Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string t_Path = Path.Combine(t_Folder, "books.lib");
            ObjectSpace t_Space = new ObjectSpace("ExampleModel", "KarvoniteExample");

            // The author is added; the books are stored because the author's list reaches them.
            t_Space.CreateObjectLibrary(t_Path, ExistingFileAction.Abort);
            t_Space.Open(t_Path, ObjectSpaceOpenMode.ReadWrite);
            Author t_Author = new Author { Name = "A. Writer" };
            foreach (string t_Title in new[] { "First Light", "Second Wind", "Third Time" })
            {
                t_Author.Books.Add(new Book { Title = t_Title, Author = t_Author, Year = 2000 + t_Author.Books.Count });
            }
            t_Space.Add(t_Author);
            t_Space.Save(p => Console.WriteLine("saving: " + p + "%"));
            t_Space.Close();

            t_Space.Open(t_Path, ObjectSpaceOpenMode.ReadWrite);
            Print(t_Space);

            // Taken out of the list, the second book is no longer reached and leaves the file on Save.
            foreach (Author t_Stored in t_Space)
            {
                t_Stored.Books.RemoveAt(1);
            }
            t_Space.Save();
            t_Space.Close();

            Console.WriteLine("file size before compaction: " + new FileInfo(t_Path).Length);
            t_Space.CompactObjectLibrary(t_Path);
            Console.WriteLine("file size after compaction:  " + new FileInfo(t_Path).Length);

            t_Space.Open(t_Path, ObjectSpaceOpenMode.ReadOnly);
            Print(t_Space);
            t_Space.Close();
            Directory.Delete(t_Folder, true);
        }

        private static void Print(ObjectSpace p_Space)
        {
            foreach (Author t_Author in p_Space)
            {
                Console.WriteLine(t_Author.Name + ", " + t_Author.Books.Count + " books:");
                foreach (Book t_Book in t_Author.Books)
                {
                    Console.WriteLine("  " + t_Book.Title + " (" + t_Book.Year + "), by " + t_Book.Author.Name);
                }
            }
        }
    }
}
