/*
 * Routes clicks on PDF bookmarks and links to the device's matching action handler.
 * ExecuteBookmarkAction and ExecuteLinkAction first try a direct destination and jump to its page.
 * Only when there is none do they read the item's action and pass it to ExecuteAction, which
 * switches on the action type and calls the handler method for it. A remote go-to action goes
 * through several handler callbacks in turn: path resolving, an existence check, password
 * resolving, and then either resolved or unresolved.
 */
using System;
using System.IO;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public static class PDFActionHandlerHelper
    {
        public static void ExecuteAction(IPDFDeviceActionHandler actionHandler, IPDFDevice device, PDFAction action)
        {
            // A null action does nothing, and action types not listed below are ignored.
            if (action == null)
                return;

            PDFAction.ActionType actionType = action.GetActionType();

            switch (actionType)
            {
                case PDFAction.ActionType.GoTo:
                    {
                        PDFDest dest = action.GetDest();
                        actionHandler.HandleGotoAction(device, dest.PageIndex);
                        break;
                    }
                case PDFAction.ActionType.RemoteGoTo:
                    {
                        string path = actionHandler.HandleRemoteGotoActionPathResolving(device, action.GetFilePath());

                        // A missing file is reported as unresolved before any password is
                        // requested.
                        if (!File.Exists(path))
                            actionHandler.HandleRemoteGotoActionUnresolved(device, path);
                        else
                        {
                            string password = actionHandler.HandleRemoteGotoActionPasswordResolving(device, path);

                            // The document is opened with the password the handler returned; if it
                            // is not valid, the same unresolved callback as for a missing file is
                            // used.
                            PDFDocument doc = new PDFDocument(path, password);
                            if (doc.IsValid)
                                actionHandler.HandleRemoteGotoActionResolved(device, doc, action.GetDest().PageIndex);
                            else
                                actionHandler.HandleRemoteGotoActionUnresolved(device, path);
                        }

                        break;
                    }
                case PDFAction.ActionType.Uri:
                    {
                        actionHandler.HandleUriAction(device, action.GetURIPath());
                        break;
                    }
                case PDFAction.ActionType.Launch:
                    {
                        actionHandler.HandleLaunchAction(device, action.GetFilePath());
                        break;
                    }
            }
        }

        public static void ExecuteBookmarkAction(IPDFDevice device, PDFBookmark bookmark)
        {
            // Without a bookmark handler nothing happens; a destination takes precedence over an
            // action, and the return keeps both from running.
            if(device.BookmarksActionHandler != null)
            {
                PDFDest dest = bookmark.GetDest();
                if(dest != null)
                {
                    device.BookmarksActionHandler.HandleGotoAction(device, dest.PageIndex);
                    return;
                }

                PDFAction action = bookmark.GetAction();
                if(action != null)
                {
                    ExecuteAction(device.BookmarksActionHandler, device, action);
                }
            }
        }

        public static void ExecuteLinkAction(IPDFDevice device, PDFLink link)
        {
            // Follows the same order as for bookmarks, using the links handler.
            if (device.LinksActionHandler != null)
            {
                PDFDest dest = link.GetDest();
                if (dest != null)
                {
                    device.LinksActionHandler.HandleGotoAction(device, dest.PageIndex);
                    return;
                }

                PDFAction action = link.GetAction();
                if (action != null)
                {
                    ExecuteAction(device.LinksActionHandler, device, action);
                }
            }
        }
    }
}
