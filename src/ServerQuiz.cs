/*
 * Builds a quiz from a reply, requiring id, title, question and an answers list of strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ServerQuiz {
  public int id;
  public string title;
  public string question;
  public List<string> answers;

  /*
   * CONSTRUCTOR - Extracts all the needed quiz information from a raw server response
   */
  public ServerQuiz(ServerResponse data) {
    id = Convert.ToInt32(data.getValue<object>("id"));
    title = data.getValue<string>("title");

    question = data.getValue<string>("question");

    // ToList runs the casts inside the try, so a non-list value or a non-string answer becomes
    // InvalidResponseException carrying the reply.
    try {
      answers = (from x in (List<object>)data.getValue<object>("answers")
                 select (string)x).ToList();
    } catch (InvalidCastException e) {
      throw new ServerResponse.InvalidResponseException("Invalid answers value: " + e.Message, data.data);
    }
  }
}
