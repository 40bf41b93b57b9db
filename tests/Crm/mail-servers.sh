#!/bin/bash
# Starts (or stops) Debian's postfix and dovecot on 127.0.0.1 for the CRM mail tests and tries:
#   SMTP 127.0.0.1:25 (Mailbox.SendEmail always uses port 25), domain crm.test, handed to dovecot
#   over LMTP 127.0.0.1:10024; POP3 127.0.0.1:10110; IMAP 127.0.0.1:10143; no TLS.
#   Mailboxes (Maildir): shop@crm.test / shop-pass, cust@crm.test / cust-pass, buyer@crm.test /
#   buyer-pass; mail to any other
#   crm.test address bounces back to its sender, and mail for other domains is refused.
# Packages: postfix dovecot-pop3d dovecot-imapd dovecot-lmtpd, installed with
#   echo "postfix postfix/main_mailer_type select No configuration" | debconf-set-selections
#   DEBIAN_FRONTEND=noninteractive apt-get install -y postfix dovecot-pop3d dovecot-imapd dovecot-lmtpd
# Usage: mail-servers.sh start|stop [folder, default /tmp/crmmail]
set -e
R=${2:-/tmp/crmmail}

if [ "$1" = "stop" ]; then
	postfix -c "$R/postfix" stop >/dev/null 2>&1 || true
	[ -f "$R/run/master.pid" ] && kill "$(cat "$R/run/master.pid")" 2>/dev/null || true
	exit 0
fi

mkdir -p "$R/run" "$R/state" "$R/mail" "$R/postfix" "$R/spool" "$R/pfdata"
chown mail:mail "$R/mail"
chown postfix "$R/pfdata"
chmod 755 "$R"
printf 'shop@crm.test:{PLAIN}shop-pass\ncust@crm.test:{PLAIN}cust-pass\nbuyer@crm.test:{PLAIN}buyer-pass\n' > "$R/users"

cat > "$R/dovecot.conf" <<EOF
base_dir = $R/run/
state_dir = $R/state
protocols = pop3 imap lmtp
listen = 127.0.0.1
ssl = no
disable_plaintext_auth = no
auth_mechanisms = plain login
first_valid_uid = 8
mail_location = maildir:$R/mail/%u
log_path = $R/dovecot.log
pop3_uidl_format = %08Xu%08Xv
passdb {
  driver = passwd-file
  args = scheme=PLAIN username_format=%u $R/users
}
userdb {
  driver = static
  args = uid=mail gid=mail home=$R/mail/%u
}
service pop3-login {
  inet_listener pop3 {
    port = 10110
  }
  inet_listener pop3s {
    port = 0
  }
}
service imap-login {
  inet_listener imap {
    port = 10143
  }
  inet_listener imaps {
    port = 0
  }
}
service lmtp {
  inet_listener lmtp {
    address = 127.0.0.1
    port = 10024
  }
}
protocol lmtp {
  postmaster_address = postmaster@crm.test
}
EOF

# Postfix: the packaged master.cf without chroot (the queue is under $R), smtpd on 127.0.0.1:25 only.
awk 'BEGIN{OFS="  "} /^[a-z]/ && $5=="y" {$5="n"} {print}' /etc/postfix/master.cf.proto 2>/dev/null > "$R/postfix/master.cf" || true
[ -s "$R/postfix/master.cf" ] || awk 'BEGIN{OFS="  "} /^[a-z]/ && $5=="y" {$5="n"} {print}' /usr/share/postfix/master.cf.dist > "$R/postfix/master.cf"
sed -i 's/^smtp  inet/127.0.0.1:25  inet/' "$R/postfix/master.cf"
cat > "$R/postfix/main.cf" <<EOF
compatibility_level = 3.6
queue_directory = $R/spool
data_directory = $R/pfdata
command_directory = /usr/sbin
daemon_directory = /usr/lib/postfix/sbin
shlib_directory = /usr/lib/postfix
meta_directory = /etc/postfix
mail_owner = postfix
setgid_group = postdrop
myhostname = mail.crm.test
mydomain = crm.test
myorigin = crm.test
mydestination =
inet_interfaces = loopback-only
inet_protocols = ipv4
mynetworks = 127.0.0.0/8
smtpd_relay_restrictions = permit_mynetworks, reject_unauth_destination
virtual_mailbox_domains = crm.test
virtual_transport = lmtp:inet:127.0.0.1:10024
default_transport = error:no mail leaves this machine
relay_transport = error:no mail leaves this machine
relayhost =
smtputf8_enable = no
alias_maps =
alias_database =
biff = no
maillog_file_prefixes = $R
maillog_file = $R/postfix.log
EOF

dovecot -c "$R/dovecot.conf"
postfix -c "$R/postfix" set-permissions >/dev/null 2>&1 || true
postfix -c "$R/postfix" start

# Wait until all four ports answer.
for i in $(seq 1 30); do
	if (exec 3<>/dev/tcp/127.0.0.1/25 && exec 3<>/dev/tcp/127.0.0.1/10110 && exec 3<>/dev/tcp/127.0.0.1/10143 && exec 3<>/dev/tcp/127.0.0.1/10024) 2>/dev/null; then exit 0; fi
	sleep 1
done
echo "mail servers did not start (see $R/dovecot.log, $R/postfix.log)" >&2
exit 1
