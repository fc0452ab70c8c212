/*
 * Import can be limited by rows and then properties, while ImportByKey takes only row bounds; both
 * return an int.
 */
namespace RalmeLia.Data;

public interface IDataImporter
{
    int Import(string text);

    int Import(string text, int startRow);

    int Import(string text, int startRow, int endRow);

    int Import(string text, int startRow, int endRow, int startProperty);

    int Import(string text, int startRow, int endRow, int startProperty, int endProperty);

    int ImportByKey(string text);

    int ImportByKey(string text, int startRow);

    int ImportByKey(string text, int startRow, int endRow);
}
